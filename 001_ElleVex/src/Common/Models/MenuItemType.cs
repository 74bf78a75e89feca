/*
 * Menu item kinds, each mapped by EnumMember to the lowercase name used when serializing.
 */
using System.Runtime.Serialization;

namespace ElleVex.Common.Models
{
	public enum MenuItemType
	{
		[EnumMember(Value="list")]
		List,
		[EnumMember(Value = "entity")]
		Entity,
		[EnumMember(Value = "external")]
		External,
        [EnumMember(Value = "logout")]
        Logout}
}
