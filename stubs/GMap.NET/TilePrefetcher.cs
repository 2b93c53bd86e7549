/*
 * Stand-in for GMap.NET, written for this project (not the real library). The tile prefetcher that
 * would download the tiles of an area at one zoom level into the cache. The stand-in providers
 * serve no tiles, so there is nothing to fetch: Start checks its arguments and returns at once,
 * with no window, no waiting and no network access.
 */
using System;
using System.Windows.Forms;
using GMap.NET.MapProviders;

namespace GMap.NET.WindowsForms
{
    public class TilePrefetcher : IDisposable
    {
        /// <summary>The overlay the prefetch belongs to.</summary>
        public GMapOverlay Overlay { get; set; }

        /// <summary>Whether tiles would be requested in random order.</summary>
        public bool Shuffle { get; set; }

        /// <summary>The form a progress window would belong to.</summary>
        public Form Owner { get; set; }

        /// <summary>
        /// Fetches the tiles of <paramref name="area"/> at <paramref name="zoom"/> from
        /// <paramref name="provider"/>, pausing <paramref name="sleep"/> ms between requests and
        /// retrying a failed tile <paramref name="retries"/> times. Returns when done, which here is
        /// at once.
        /// </summary>
        public void Start(RectLatLng area, int zoom, GMapProvider provider, int sleep, int retries)
        {
            if (provider == null)
                throw new ArgumentNullException(nameof(provider));
            if (zoom < 0)
                throw new ArgumentOutOfRangeException(nameof(zoom));
        }

        public void Dispose()
        {
        }
    }
}
