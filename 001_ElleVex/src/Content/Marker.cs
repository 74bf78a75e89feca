/*
 * Holds a map marker's integer X and Y position and its colour string.
 */
namespace ElleVex.Content
{
    public class Marker
    {
        public int MarkerPositionX;
        public int MarkerPositionY;
        public string MarkerColor;

    }
}
