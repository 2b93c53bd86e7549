/*
 * One energy bin of the spectrum: its index, energy and pulse count.
 */
namespace ZyablikLib
{
	public class SpectrDataItem
	{
		public int ID { get; set; }
		public double Energy { get; set; }
		public uint Impuls { get; set; }
	}
}
