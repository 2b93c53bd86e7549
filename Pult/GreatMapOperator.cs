/*
 * Wraps a GMap.NET map control: it sets the control up, picks a tile provider, places markers,
 * filled areas and contour outlines, prefetches tiles for offline use and clears the tile cache.
 * InitialGMapControl must run first, because it creates the "marker" and "mapCacheOverlay"
 * overlays that the marker, download and clear methods look up by id through GetOverlay. A saved
 * provider name goes through SetMapProvider, which either maps the name through EnabledProviders
 * or tests providers one by one with a sample tile. Zoom changes raised by the control are passed
 * on to the dlgtZoomChanged callback.
 */
using GMap.NET;
using GMap.NET.MapProviders;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;
using GMap.NET.WindowsForms.ToolTips;
using Pult.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Pult
{
    public class GreatMapOperator
    {
        GMapControl mapControl;
        /// <summary>
        /// Maps names from the UI and saved settings to tile providers. The first entry, here
        /// "Auto", is not used as a provider: SetMapProvider treats its key as a request to test
        /// providers, and AutoSelectMapProvider starts testing at index 1, so these methods never
        /// assign the value stored under it.
        /// </summary>
        public static Dictionary<string, GMapProvider> EnabledProviders = new Dictionary<string, GMapProvider>()
            {
                {  "Auto" , GMapProviders.GoogleChinaMapProvider.Instance },

                {  "GoogleTerrainMapProvider" , GMapProviders.GoogleTerrainMapProvider.Instance },
                {  "GoogleMapProvider" , GMapProviders.GoogleMapProvider.Instance },

                {  "YandexMapProvider" , GMapProviders.YandexMapProvider.Instance },

                {  "OpenCycleMapProvider" , GMapProviders.OpenCycleMapProvider.Instance },
                {  "OpenStreet4UMapProvider" , GMapProviders.OpenStreet4UMapProvider.Instance },
                {  "OpenStreetMapProvider" , GMapProviders.OpenStreetMapProvider.Instance },
             };
        /// <summary>
        /// Values outside MinZoom..MaxZoom are ignored, not clamped; after InitialGMapControl the
        /// range is 2..17, so setting 18 leaves the zoom unchanged.
        /// </summary>
        public double Zoom
        {
            get { return mapControl.Zoom; }
            set
            {
                if (value >= mapControl.MinZoom && value <= mapControl.MaxZoom)
                    mapControl.Zoom = value;
            }
        }
        public GMapProvider CurrentMapProvider => mapControl.MapProvider;
        /// <summary>
        /// Called on every zoom change of the control. It starts as an empty lambda so the handler
        /// needs no null check; assigning null to it would make the next zoom change throw.
        /// </summary>
        public Action dlgtZoomChanged = () => { };
        /// <summary>
        /// Read only when InitialGMapControl assigns CacheLocation, so changing it afterwards has
        /// no effect until that method runs again.
        /// </summary>
        public string pathToMapCache = string.Empty;
        public GreatMapOperator(GMapControl gmapControl)
        {
            mapControl = gmapControl;
            // The cache lives under the per-user local application data folder, and the path ends
            // with a backslash.
            pathToMapCache = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\MapCache\";
            mapControl.OnMapZoomChanged += MapControl_OnMapZoomChanged;
        }

        private void MapControl_OnMapZoomChanged()
        {
            dlgtZoomChanged();
        }



        /// <summary>
        /// Must be called once before the marker and download methods, because they depend on the
        /// two overlays added at its end. Min and max zoom are set before any zoom value is
        /// assigned.
        /// </summary>
        public void InitialGMapControl()
        {
            mapControl.Bearing = (float)0.0;//азимут угол для смещения карты
            mapControl.GrayScaleMode = true; //монохромный режим
            mapControl.MarkersEnabled = true;//доступность маркеров
            mapControl.MaxZoom = 17; //макимальный зум
            mapControl.MinZoom = 2; //минимальный зум

            mapControl.Zoom = 5; //текущий зум
            mapControl.MouseWheelZoomType = MouseWheelZoomType.MousePositionAndCenter; //в какую сторону будет зумить карта
            mapControl.NegativeMode = false;//негативное изображение карт
            mapControl.PolygonsEnabled = true; //прорисовка полигонов
            mapControl.RoutesEnabled = false; //показывать маршруты
            mapControl.CacheLocation = pathToMapCache; //путь к кэшу
            mapControl.DragButton = MouseButtons.Right; // перемещение карты по правой клавише
            mapControl.ShowTileGridLines = false; //показать разделение на квадаты

            // A saved name that is not in EnabledProviders makes SetMapProvider return false, and
            // terrain tiles are used instead.
            if (!SetMapProvider(Settings.Default.MapProviderName))
                mapControl.MapProvider = GMapProviders.GoogleTerrainMapProvider.Instance; //какой картографический сервис используем

            // This mode is set on the library's shared GMaps instance, so it applies to every map
            // control in the process, not just this one.
            GMap.NET.GMaps.Instance.Mode = AccessMode.ServerAndCache; //как загружаются карты из инета или из кэша или только кэш или только инет

            mapControl.Position = new PointLatLng(Settings.Default.MapLastLatitude, Settings.Default.MapLastLongitude); // первоначальная позиция, координаты для открытия

            // Replaces the earlier zoom of 5, so the map opens at zoom 10 on the last saved
            // position.
            mapControl.Zoom = 10;

            // The ids of these two overlays are the keys GetOverlay searches for; renaming either
            // one breaks ClearMarkers, AddMarker and both download methods.
            GMapOverlay markersOverlay = new GMapOverlay("marker"); //слой для маркеров
            GMapOverlay mapCacheOverlay = new GMapOverlay("mapCacheOverlay");//слой для каких-то форм
            mapControl.Overlays.Add(markersOverlay);
            mapControl.Overlays.Add(mapCacheOverlay);
        }

        public void SetMapProvider(GMapProvider gmapProvider)
        {
            mapControl.MapProvider = gmapProvider;
        }

        /// <summary>
        /// Returns true only when the name is a key of EnabledProviders. A null name makes
        /// ContainsKey throw; the error is shown in a message box and the method returns false.
        /// </summary>
        public bool SetMapProvider(string providerName)
        {
            bool successful = false;
            try
            {
                if (EnabledProviders.ContainsKey(providerName))
                {
                    // The first key makes the method test the remaining providers in order instead
                    // of assigning one directly.
                    if (providerName == EnabledProviders.ElementAt(0).Key)
                        AutoSelectMapProvider();
                    else
                        mapControl.MapProvider = EnabledProviders[providerName];
                    successful = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return successful;
        }

        public void ClearMarkers()
        {
            GetOverlay("marker").Markers.Clear();
        }

        /// <summary>
        /// Adds the marker to whichever overlay was added last, not by id. Right after
        /// InitialGMapControl that is "mapCacheOverlay", whose markers both download methods clear;
        /// after AddPolygon or AddIsoline it is the newest "polygons" overlay.
        /// </summary>
        public void AddCrossMarker(double latitude, double longitude, string markerHeader)
        {
            GMarkerCross gmarkerCross = new GMarkerCross(new PointLatLng(latitude, longitude));
            GMapRoundedToolTip tt = new GMapRoundedToolTip(gmarkerCross);
            gmarkerCross.ToolTip = tt;
            // The cross label is always visible, unlike the Google-style markers, which by default
            // show their label only on hover.
            gmarkerCross.ToolTipMode = MarkerTooltipMode.Always;
            gmarkerCross.ToolTipText = markerHeader;
            int last_overlay = mapControl.Overlays.Count - 1;
            mapControl.Overlays[last_overlay].Markers.Add(gmarkerCross);
        }

        public void AddMarker(PointLatLng point, string markerHeader, GMarkerGoogleType markertype)
        {
            GMarkerGoogle marker = new GMarkerGoogle(point, markertype);
            GMapRoundedToolTip tt = new GMapRoundedToolTip(marker);
            marker.ToolTip = tt;
            marker.ToolTipMode = MarkerTooltipMode.OnMouseOver;
            marker.ToolTipText = markerHeader;
            // Throws NullReferenceException if InitialGMapControl has not yet created the "marker"
            // overlay.
            GetOverlay("marker").Markers.Add(marker);
        }

        public void AddMarker(PointLatLng point, string markerHeader, GMarkerGoogleType markertype, MarkerTooltipMode toolTipMode)
        {
            GMarkerGoogle marker = new GMarkerGoogle(point, markertype);
            GMapRoundedToolTip tt = new GMapRoundedToolTip(marker);
            marker.ToolTip = tt;
            marker.ToolTipMode = toolTipMode;
            marker.ToolTipText = markerHeader;
            GetOverlay("marker").Markers.Add(marker);
        }

        /// <summary>
        /// Shortcut that uses a green marker with the hover-only tooltip.
        /// </summary>
        public void AddMarker(PointLatLng point, string markerHeader)
        {
            AddMarker(point, markerHeader, GMarkerGoogleType.green);
        }

        /// <summary>
        /// Создает полигон в кооординатах выделенной области
        /// </summary>
        /// <param name="points"></param>
        /// <param name="name"></param>
        public void AddPolygon(List<PointLatLng> points, string name)
        {
            // Every call adds a separate overlay, all with the id "polygons"; GetOverlay would
            // only ever find the first of them, and ClearMarkers does not remove these areas.
            GMapOverlay polygons = new GMapOverlay("polygons");
            // A red fill at alpha 50 of 255 keeps the map readable under the area, with a 1-pixel
            // solid red outline.
            GMapPolygon polygon = new GMapPolygon(points, name)
            {
                Fill = new SolidBrush(Color.FromArgb(50, Color.Red)),
                Stroke = new Pen(Color.Red, 1)
            };
            mapControl.Overlays.Add(polygons);
            polygons.Polygons.Add(polygon);
        }

        public void AddIsoline(List<PointLatLng> points, string name)
        {
            GMapOverlay polygons = new GMapOverlay("polygons");
            // Same as AddPolygon but with a transparent fill, so only the black outline of the
            // contour is drawn, each contour in its own new overlay.
            GMapPolygon polygon = new GMapPolygon(points, name)
            {
                Fill = new SolidBrush(Color.Transparent),
                Stroke = new Pen(Color.Black, 1) //1 - толщина изолиний
            };
            mapControl.Overlays.Add(polygons);
            polygons.Polygons.Add(polygon);
        }

        /// <summary>
        /// Скачивает карты выделенной области перемещением мышки по картам( чтоб выделить конкретную область скачки)
        /// </summary>
        public void DownloadMapCacheSelectedArea()
        {
            GMapOverlay overlayOffline = GetOverlay("mapCacheOverlay"); //Полигоны
            // SelectedArea stays empty until the user has marked a region on the map; in that case
            // only the instruction dialog is shown.
            RectLatLng area = mapControl.SelectedArea;
            if (!area.IsEmpty)
            {
                // Runs one prefetch per zoom level from 0 to MaxZoom, which is 18 runs with the
                // limits set in InitialGMapControl. Each prefetcher is disposed before the next
                // level starts, and an error at one level is shown before the loop moves on.
                for (int z = 0; z <= mapControl.MaxZoom; z++)
                {
                    using (TilePrefetcher obj = new TilePrefetcher())
                    {
                        try
                        {
                            obj.Overlay = overlayOffline; //основной слой
                            // Tile order is shuffled only when the server may be contacted; in
                            // CacheOnly mode the last two Start arguments also drop from 100 and 1
                            // to 0.
                            obj.Shuffle = (mapControl.Manager.Mode != AccessMode.CacheOnly);
                            // The cast expects the map control to sit three container levels below
                            // its form. Any other layout throws inside the try, and the error is
                            // reported once per zoom level.
                            obj.Owner = (Form)this.mapControl.Parent.Parent.Parent; //родительская форма для диалогового окна загрузки

                            obj.Start(
                                    area, //выделенная область
                                    z, //уровень зума--это цикл второй
                                    mapControl.MapProvider, // карта картографического сервиса
                                    mapControl.Manager.Mode == AccessMode.CacheOnly ? 0 : 100,
                                    mapControl.Manager.Mode == AccessMode.CacheOnly ? 0 : 1
                                    );
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }
                }
            }
            else
            {
                new MapCacheInstruction { StartPosition = FormStartPosition.CenterParent }.ShowDialog();
            }
            // Markers in the overlay handed to the prefetcher are cleared after every call,
            // whether or not a download ran.
            GetOverlay("mapCacheOverlay").Markers.Clear();
        }


        /// <summary>
        /// скачать карты того что сейчас видно на карте
        /// </summary>
        public void DownloadMapCacheVisibleArea()
        {
            GMapOverlay overlayOffline = GetOverlay("mapCacheOverlay");
            // ViewArea is whatever the control currently shows, so the area depends on the current
            // zoom and window size.
            RectLatLng area = mapControl.ViewArea;
            if (!area.IsEmpty)
            {
                // The warning appears only when both sides exceed 0.2 degrees: a 0.5 by 0.3 degree
                // view asks, a 0.5 by 0.1 degree view does not. Answering No leaves the overlay's
                // markers untouched.
                if (area.HeightLat > 0.2f && area.WidthLng > 0.2f) //0.2 - высота и шарина региона. чем больше уровнЯ зума тем меньше значения
                {
                    DialogResult diagRes = MessageBox.Show("Attention!! Selected Area is too large and downloading could take too match time!", "Would you like to continue?", MessageBoxButtons.YesNo);
                    if (diagRes == DialogResult.No)
                        return;
                }
                // Same per-level loop as the selected-area download, with the same owner-form and
                // mode rules.
                for (int z = 0; z <= mapControl.MaxZoom; z++)
                {
                    using (TilePrefetcher objectProvider = new TilePrefetcher())
                    {
                        try
                        {
                            objectProvider.Overlay = overlayOffline;
                            objectProvider.Shuffle = (mapControl.Manager.Mode != AccessMode.CacheOnly);
                            objectProvider.Owner = (Form)this.mapControl.Parent.Parent.Parent;

                            objectProvider.Start(area, z, mapControl.MapProvider,
                                mapControl.Manager.Mode == AccessMode.CacheOnly ? 0 : 100, mapControl.Manager.Mode == AccessMode.CacheOnly ? 0 : 1);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }
                }
            }
            GetOverlay("mapCacheOverlay").Markers.Clear();
        }

        /// <summary>
        /// A linear scan that returns the first overlay with a matching id, or null when none
        /// exists. Every caller uses the result directly, so the overlay must exist.
        /// </summary>
        private GMapOverlay GetOverlay(string overlayName)
        {
            foreach (var item in mapControl.Overlays)
            {
                if (item.Id == overlayName)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Выбирает автоматически картографический сервис
        /// который поддерживается
        /// </summary>
        public bool AutoSelectMapProvider()
        {
            // Tests providers in table order, starting after the first entry, and keeps the first
            // one whose test tile loads. If none loads, it returns false and the current provider
            // stays as it was.
            for (int i = 1; i < EnabledProviders.Count; i++)
            {
                GMapProvider provider = EnabledProviders.ElementAt(i).Value;

                if (TestProviderEnabled(provider))
                {
                    mapControl.MapProvider = provider;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A provider counts as usable when a synchronous request for the tile at x 12, y 12, zoom
        /// 5 returns an image; any exception counts as unusable. The request runs on the calling
        /// thread, so each test can block it while waiting.
        /// </summary>
        private bool TestProviderEnabled(GMapProvider provider)
        {
            bool enabled = false;
            try
            {
                // Проверяем, если по указанным координатам что-то загружается.
                PureImage img = provider.GetTileImage(new GPoint(12, 12), 5);
                if (img != null)
                    enabled = true;
            }
            catch
            {
            }
            return enabled;
        }

        /// <summary>
        /// очищает кэш
        /// </summary>
        public void ClearCache()
        {
            try
            {
                // Deleting entries older than the current moment empties the primary store. The
                // in-memory tile cache is cleared as well, so tiles already loaded are not reused.
                mapControl.Manager.PrimaryCache.DeleteOlderThan(DateTime.Now, null); //старый кэш
                mapControl.Manager.MemoryCache.Clear();
                // The secondary cache is optional and is purged only when one is configured; any
                // failure is shown with its full exception text.
                if (mapControl.Manager.SecondaryCache != null)
                        mapControl.Manager.SecondaryCache.DeleteOlderThan(DateTime.Now, null); //новый кэш
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
    }
}
