/*
 * Wraps one string Id whose Display attribute supplies "Wetter.Com ID" as its label in
 * DataAnnotations-based forms and messages.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;


namespace ElleVex.Content
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    public class WeatherId
    {
        public WeatherId() {}

        [Display(Name="Wetter.Com ID")]
        public string Id {get; set;}
    }
}
