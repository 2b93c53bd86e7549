/*
 * Stand-in for GMap.NET, written for this project (not the real library). The map providers: each
 * has a name and an id (a Guid derived from the name) and one shared Instance. They serve no tiles:
 * GetTileImage returns null and makes no network request, so a provider test finds none usable.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace GMap.NET.MapProviders
{
    public abstract class GMapProvider
    {
        protected GMapProvider(string name)
        {
            Name = name;
            using (MD5 md5 = MD5.Create())
                Id = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name)));
        }

        public string Name { get; }

        public Guid Id { get; }

        /// <summary>The tile at <paramref name="pos"/> and <paramref name="zoom"/>; this stand-in
        /// serves no tiles and returns null.</summary>
        public virtual PureImage GetTileImage(GPoint pos, int zoom)
        {
            return null;
        }
    }

    /// <summary>What a map control holds before any provider is assigned to it.</summary>
    internal sealed class EmptyProvider : GMapProvider
    {
        public static readonly EmptyProvider Instance = new EmptyProvider();
        private EmptyProvider() : base("None") { }
    }

    /// <summary>The providers the program names, each reached as GMapProviders.XxxProvider.Instance.</summary>
    public class GMapProviders
    {
        public sealed class GoogleChinaMapProvider : GMapProvider
        {
            public static readonly GoogleChinaMapProvider Instance = new GoogleChinaMapProvider();
            private GoogleChinaMapProvider() : base("GoogleChinaMap") { }
        }

        public sealed class GoogleTerrainMapProvider : GMapProvider
        {
            public static readonly GoogleTerrainMapProvider Instance = new GoogleTerrainMapProvider();
            private GoogleTerrainMapProvider() : base("GoogleTerrainMap") { }
        }

        public sealed class GoogleMapProvider : GMapProvider
        {
            public static readonly GoogleMapProvider Instance = new GoogleMapProvider();
            private GoogleMapProvider() : base("GoogleMap") { }
        }

        public sealed class YandexMapProvider : GMapProvider
        {
            public static readonly YandexMapProvider Instance = new YandexMapProvider();
            private YandexMapProvider() : base("YandexMap") { }
        }

        public sealed class OpenCycleMapProvider : GMapProvider
        {
            public static readonly OpenCycleMapProvider Instance = new OpenCycleMapProvider();
            private OpenCycleMapProvider() : base("OpenCycleMap") { }
        }

        public sealed class OpenStreet4UMapProvider : GMapProvider
        {
            public static readonly OpenStreet4UMapProvider Instance = new OpenStreet4UMapProvider();
            private OpenStreet4UMapProvider() : base("OpenStreet4UMap") { }
        }

        public sealed class OpenStreetMapProvider : GMapProvider
        {
            public static readonly OpenStreetMapProvider Instance = new OpenStreetMapProvider();
            private OpenStreetMapProvider() : base("OpenStreetMap") { }
        }
    }
}
