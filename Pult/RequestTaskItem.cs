using System;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;
using ZyablikLib;

using GMap.NET;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;
using GMap.NET.WindowsForms.ToolTips;
using GMap.NET.MapProviders;
using System.Runtime.CompilerServices;
using Pult.Properties;
using System.IO.Ports;
using Pult;
using System.Timers;
using System.Xml.Serialization;

namespace Pult
{
    /// <summary>
    /// Класс элемента задания опроса
    /// </summary>
    class RequestTaskItem
    {
        /// <summary>
        /// Запрос
        /// </summary>
        public ZyablikRequestAddress requestAddress;
        /// <summary>
        /// Приоритет опроса, 1 - срочный, 2- обычный, 3 - редкий
        /// </summary>
        public Byte priority = 1;
        /// <summary>
        /// Конструктор
        /// </summary>
        public RequestTaskItem(ZyablikRequestAddress req, Byte prior)
        {
            this.requestAddress = req;
            this.priority = prior;
        }
    }
}
