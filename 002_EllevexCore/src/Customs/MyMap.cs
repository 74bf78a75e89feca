using TK.CustomMap;

namespace Ellevex.Core.Customs
{
    /// <summary>The map of the city-guide pages: pins with thumbnails, callouts and the POI's id.</summary>
    public class MyMap : TKCustomMap
    {
    }
}
