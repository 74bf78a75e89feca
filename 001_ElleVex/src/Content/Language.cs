/*
 * Plain pair of a language Name and Code, with no validation or fixed set of values.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;


namespace ElleVex.Content
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class Language
    {
        public Language() {}

        public string Name {get; set;}
        public string Code {get;set;}
    }
}
