#pragma warning disable 1591

namespace ElleVex.Droid
{
    public partial class Resource
    {

        public partial class Drawable
        {

            // aapt resource value: 0x7F080000
            public const int notification_icon = 2131230720;

            static Drawable()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private Drawable()
            {
            }
        }

        public partial class String
        {

            // aapt resource value: 0x7F110000
            public const int app_name = 2131820544;

            // aapt resource value: 0x7F110001
            public const int default_notification_channel_id = 2131820545;

            static String()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private String()
            {
            }
        }
    }
}

#pragma warning restore 1591
