/*
 * Wraps a single string Id whose Display attribute supplies "Google Play ID" as the label that
 * DataAnnotations-aware forms and messages show for it.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;


namespace ElleVex.Content
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    public class GoogleStoreId
    {
        public GoogleStoreId() {}

        [Display(Name="Google Play ID")]
        public string Id {get; set;}
    }
}
