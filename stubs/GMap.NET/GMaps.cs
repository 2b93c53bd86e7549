/*
 * Stand-in for GMap.NET, written for this project (not the real library). GMaps is the shared
 * manager: it keeps the access mode and the tile caches. The providers of this stand-in serve no
 * tiles, so the caches never hold anything: deleting from or clearing them does nothing, touches no
 * disk and contacts no server. Also the small shared types: PureImage (a tile image), AccessMode,
 * MouseWheelZoomType and the zoom-changed delegate.
 */
using System;

namespace GMap.NET
{
    /// <summary>Where tiles come from: the server and the cache, or the cache only.</summary>
    public enum AccessMode
    {
        ServerAndCache,
        CacheOnly,
    }

    /// <summary>How the mouse wheel zooms: MousePositionAndCenter moves the point under the mouse
    /// to the centre and zooms there.</summary>
    public enum MouseWheelZoomType
    {
        MousePositionAndCenter,
    }

    /// <summary>Raised by the map control after its zoom changed.</summary>
    public delegate void MapZoomChanged();

    /// <summary>A tile image as a provider returns it. The stand-in providers return none.</summary>
    public abstract class PureImage
    {
    }

    /// <summary>
    /// A tile cache. Nothing is ever stored in it (the providers serve no tiles), so both methods
    /// have nothing to remove.
    /// </summary>
    public class TileCache
    {
        /// <summary>Removes the tiles stored before <paramref name="date"/>, of one provider when
        /// <paramref name="providerId"/> is given, else of all.</summary>
        public void DeleteOlderThan(DateTime date, Guid? providerId)
        {
        }

        /// <summary>Removes every stored tile.</summary>
        public void Clear()
        {
        }
    }

    /// <summary>The shared manager used by every map control of the process.</summary>
    public class GMaps
    {
        public static GMaps Instance { get; } = new GMaps();

        private GMaps()
        {
        }

        public AccessMode Mode { get; set; } = AccessMode.ServerAndCache;

        public TileCache PrimaryCache { get; } = new TileCache();

        public TileCache MemoryCache { get; } = new TileCache();

        /// <summary>An optional second cache; none is configured.</summary>
        public TileCache SecondaryCache { get; set; }
    }
}
