/*
 * Seven values, Montag first and Sonntag last, numbered 0 through 6.
 */
namespace ElleVex.Content
{
    public enum Tage { Montag, Dienstag, Mittwoch, Donnerstag, Freitag, Samstag, Sonntag };    
}
