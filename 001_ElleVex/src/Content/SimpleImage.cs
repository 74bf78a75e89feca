/*
 * Holds private id, height, width, thumbnail id and file name fields, left at their defaults by
 * the parameterless constructor.
 */
using System.Diagnostics.CodeAnalysis;

namespace ElleVex.Content
{
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public class SimpleImage 
	{
		private int id;
		private int height;
		private int width;
		private int thumbnailId;
		private string fileName;
		
		public SimpleImage()
		{
		
		}
		
		
	}
}
