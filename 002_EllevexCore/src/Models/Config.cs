/*
 * Loads one shared Ellevex content object the first time Config is used and gives the same
 * instance to every caller of Get.
 */
using ElleVex.Content;
using System.Net.NetworkInformation;

namespace Ellevex.Core.Models
{
    using System.Threading.Tasks;
    using System;

    public static class Config
    {
        private static readonly ElleVex.Content.Ellevex EllevexConfig;

        static Config()
        {
            EllevexConfig = new ElleVex.Content.Ellevex();
            var vm = new EllevexViewModel();

            if (NetworkInterface.GetIsNetworkAvailable())
            {
                // Wait blocks the static constructor until the download finishes, so with a
                // network present Get never returns before the fetch completes.
                Task.Run(async() =>
                    {
                        await vm.Get(App.AppUrl);
                    }).Wait();
            }

            // Without a network, this assigns vm.Ellevex even though Get never ran.
            EllevexConfig = vm.Ellevex;
        }

        public static ElleVex.Content.Ellevex Get
        {
            get
            {
                return EllevexConfig;
            }
        }
    }
}
