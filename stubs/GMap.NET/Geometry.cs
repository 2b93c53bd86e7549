/*
 * Stand-in for GMap.NET, written for this project (not the real library). It holds the geographic
 * value types the program uses (a point in degrees, a rectangle in degrees, a tile index) and the
 * Web-Mercator projection the stand-in map control and tile prefetcher compute with.
 */
using System;

namespace GMap.NET
{
    /// <summary>A point in degrees: latitude (north positive) and longitude (east positive).</summary>
    public struct PointLatLng
    {
        public PointLatLng(double lat, double lng)
        {
            Lat = lat;
            Lng = lng;
        }

        public double Lat { get; set; }
        public double Lng { get; set; }
    }

    /// <summary>
    /// An area in degrees given by its north-west corner, its width in longitude and its height in
    /// latitude. The default value, with both sizes zero, is empty.
    /// </summary>
    public struct RectLatLng
    {
        public RectLatLng(double lat, double lng, double widthLng, double heightLat)
        {
            Lat = lat;
            Lng = lng;
            WidthLng = widthLng;
            HeightLat = heightLat;
        }

        /// <summary>Latitude of the north edge.</summary>
        internal double Lat { get; }
        /// <summary>Longitude of the west edge.</summary>
        internal double Lng { get; }
        public double WidthLng { get; }
        public double HeightLat { get; }

        /// <summary>True when the area covers nothing (no width or no height).</summary>
        public bool IsEmpty => WidthLng <= 0 || HeightLat <= 0;
    }

    /// <summary>A tile index (column X, row Y) at some zoom level.</summary>
    public struct GPoint
    {
        public GPoint(long x, long y)
        {
            X = x;
            Y = y;
        }

        public long X { get; set; }
        public long Y { get; set; }
    }

    /// <summary>
    /// Web-Mercator projection: at zoom z the world is a square of 256 * 2^z pixels, x growing east
    /// from longitude -180, y growing south from latitude +MaxLatitude.
    /// </summary>
    internal static class Mercator
    {
        public const int TileSize = 256;
        public const double MaxLatitude = 85.05112878;

        public static double WorldSize(double zoom) => TileSize * Math.Pow(2.0, zoom);

        public static double ClampLat(double lat) => Math.Max(-MaxLatitude, Math.Min(MaxLatitude, lat));

        public static double ClampLng(double lng) => Math.Max(-180.0, Math.Min(180.0, lng));

        public static void ToPixel(PointLatLng p, double zoom, out double x, out double y)
        {
            double size = WorldSize(zoom);
            double sinLat = Math.Sin(ClampLat(p.Lat) * Math.PI / 180.0);
            x = (p.Lng + 180.0) / 360.0 * size;
            y = (0.5 - Math.Log((1 + sinLat) / (1 - sinLat)) / (4 * Math.PI)) * size;
        }

        public static PointLatLng FromPixel(double x, double y, double zoom)
        {
            double size = WorldSize(zoom);
            double lng = x / size * 360.0 - 180.0;
            double n = Math.PI - 2.0 * Math.PI * y / size;
            double lat = Math.Atan(Math.Sinh(n)) * 180.0 / Math.PI;
            return new PointLatLng(lat, lng);
        }
    }
}
