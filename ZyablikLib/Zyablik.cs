/*
 * Drives a console and its attached detector unit over a serial DiBus link, keeping the latest
 * parsed readings in public fields. Every read goes through Get, which builds a register request
 * with DiBusProvider, exchanges it through SerialPortOperator and decodes the answer. InitialData
 * then passes the decoded list to the handler registered for that request, and the handler parses
 * it into the matching field. Writes build a DiBusMessage addressed to the console and go through
 * Set, which waits for confirmation. Both paths share a watchdog counter, and InitialDevice must
 * run first because reading the settings detects the detector type that the later screen and
 * archive calls depend on.
 */
using DiBusLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;

namespace ZyablikLib
{
	public class Zyablik
	{
		/// <summary>
		/// Static, so every instance appends archive requests and answers to the same file in the
		/// working directory.
		/// </summary>
		public static string archiveDebugFileName = "archive.txt";

		public BDType BDType { get { return bdType; } }
		/// <summary>
		/// Used as ReceiverAddress in every frame built here; in decimal it reads 3, 200, 219, the
		/// address the register notes refer to.
		/// </summary>
		private byte[] pultDiBusAddress = new byte[3] { 0x03, 0xC8, 0xDB };
		public byte[] PultDiBusAddress
		{
			get { return pultDiBusAddress; }
			// Arrays of any other length are ignored without error; an accepted address is also
			// given to the provider so later register requests go to it.
			set
			{
				if (value.Length == 3)
				{
					pultDiBusAddress = value;
					dibusProvider.ReceiverAddress = value;
				}
			}
		}
		private byte[] bdDiBusAddress = new byte[3];
		public byte[] BDDiBusAddress { get { return bdDiBusAddress; } }

		/// <summary>
		/// Archive.ArchiveItemsCount is refreshed by every gamma reading, and ArchiveDataInitial
		/// appends each parsed record to Archive.ArchiveList.
		/// </summary>
		public Archive Archive = new Archive();
		private byte alphabetaScreens;
		public byte AlphaBetaScreens { get { return alphabetaScreens; } set { alphabetaScreens = value; } }

		/// <summary>
		/// Set when the detector type can't be read and the console firmware's major version is 1;
		/// it selects the older record layout in ArchiveDataInitial.
		/// </summary>
		private bool isDeviceOld;
		public bool IsDeviceOld { 
			get { return isDeviceOld; } 
			set
			{
				isDeviceOld = value;
			}
		}

		public int SpectrumMeshureCounts { get; set; }

		/// <summary>
		/// Example: after 100 failures in a row IsEnabled is still true, and the 101st makes it
		/// false until an exchange succeeds.
		/// </summary>
		private const int MaxWatchDogCount = 100;
		/// <summary>
		/// Drift in seconds that SynchronizeTime tolerates before it writes the PC time.
		/// </summary>
		private const int premissableDateTimeDifference = 5; // 5 seconds

		private int watchDogCounter;
		private BDType bdType;

		private DiBusLib.DiBusProvider dibusProvider = new DiBusLib.DiBusProvider();

		/// <summary>
		/// Each field is replaced by its handler on every successful answer and stays null until
		/// the first one arrives.
		/// </summary>
		public DataPC dataPC;
		public FullData SpectrData;
		public BetaData BetaGammaData;
		public AlphaData AlphaData;
		public NeutronData NeutronData;
		public Alarms Alarms;
		public BataryStatus BDKGAccumulator;
		public BataryStatus UPIAccumulator;
		public Params Settings;

		/// <summary>
		/// Both flags come from the STATUS byte of each gamma reading: bit 0 for this one and bit 6
		/// for flagBDError.
		/// </summary>
		private bool flagMemoryFilled;
		public bool FlagMemoryFilled { get { return flagMemoryFilled; } }

		private bool flagBDError;
		public bool FlagBDError { get { return flagBDError; } }

		/// <summary>
		/// Set only after the settings parse successfully; Stop clears it.
		/// </summary>
		private bool isInitialized = false;
		public bool IsInitialized { get { return isInitialized; } }

		public bool IsEnabled { get { return watchDogCounter <= MaxWatchDogCount; } }

		/// <summary>
		/// InitialData looks the handler up by the request it just sent.
		/// </summary>
		private Dictionary<ZyablikRequestAddress, Action<List<object>>> DataReseive;
		public List<SpectrDataItem> SpectrDataList;

		private SerialPortOperator serialPortOperator;
		public bool SerialPortIsOpen { get { return serialPortOperator.IsOpen; } }

		/// <summary>
		/// One logging sink for all instances; every call site checks it for null, so leaving it
		/// unset silences logging.
		/// </summary>
		public static Action<string> LogAction = null;

		/// <summary>
		/// Without a port the operator stays null, so Get returns an empty list and InitialData
		/// reports false.
		/// </summary>
		public Zyablik()
		{
			InitnalDataReceiver();
			InitSpectrumList();
		}

		/// <summary>
		/// A failure to wrap the port is logged and rethrown.
		/// </summary>
		public Zyablik(SerialPort sp) : this()
		{
			try
			{
				serialPortOperator = new SerialPortOperator(sp);
			}
			catch (Exception ex)
			{
				if (LogAction != null)
					LogAction(ex.Message);
				throw ex;
			}
		}

		public void InitnalDataReceiver()
		{
			DataReseive = new Dictionary<ZyablikRequestAddress, Action<List<object>>>
			{
				{ ZyablikRequestAddress.GammaMeshure, GammaMeshureDataInitial },
				{ ZyablikRequestAddress.BetaGammaMeashure, BetaMeshureDataInitial },
				{ ZyablikRequestAddress.AlphaMeashure, AlphaMeshureDataInitial },
				{ ZyablikRequestAddress.BDKGAccumulator, BDKGADataInitial },
				{ ZyablikRequestAddress.Spectr, SpectrDataInitial },
				{ ZyablikRequestAddress.UPIAccumulator, UPIDataInitial },
				{ ZyablikRequestAddress.Archive, ArchiveDataInitial },
				{ ZyablikRequestAddress.Settings, SettingsDataInitial },
				{ ZyablikRequestAddress.Alarms, AlarmsInitial },
				{ ZyablikRequestAddress.NeutronMeashure, NeutronMeshureDataInitial },
			};
		}

		/// <summary>
		/// The steps run in order. The detector type comes first because the alarm and screen reads
		/// depend on it. Then the settings are parsed, the initialised flag is set and the device
		/// clock is set to PC time. Exceptions are logged and rethrown, and InitialData turns them
		/// into false.
		/// </summary>
		public void SettingsDataInitial(List<object> inData)
		{
			try
			{
				// On failure, wait and then use the firmware version. For example, 1.05 splits to
				// a first part of 1 and marks an old BDKG-R20D. An empty version leaves the type
				// unchanged.
				if (!InitialBDType())
				{
					Thread.Sleep(200);
					// Костыль. Для старых приборов
					string[] version = GetUPISoftVersion().Split(new char[] { '.' });
					if (version[0] == "1")
					{
						bdType = BDType.BDKG_R20D;
						IsDeviceOld = true;
					}
				}

				if (bdType == BDType.BDZA_R5D || bdType == BDType.BDZB_R5D)
				{
					GetAlarms();
					InitialScreens(bdType);
				}

				// A malformed answer throws here, which leaves the device marked as uninitialised.
				Settings = Params.Parse(inData);
				isInitialized = true;
				SetDateTime(DateTime.Now);
			}
			catch (Exception exp)
			{
				if (LogAction != null)
					LogAction(exp.ToString());

				throw exp;
			}
		}

		public void BDKGADataInitial(List<object> inData)
		{
			try
			{
				BDKGAccumulator = BataryStatus.Parse(inData);
			}
			catch (Exception exp)
			{
				if (LogAction != null)
					LogAction(exp.ToString());

				throw exp;
			}
		}

		public void UPIDataInitial(List<object> inData)
		{
			try
			{
				UPIAccumulator = BataryStatus.Parse(inData);
			}
			catch (Exception exp)
			{
				if (LogAction != null)
					LogAction(exp.Message);

				throw exp;
			}
		}

		public void SpectrDataInitial(List<object> inData)
		{
			try
			{
				SpectrData = FullData.Parse(inData);
				SpectrumMeshureCounts++;
			}
			catch (Exception exp)
			{
				if (LogAction != null)
					LogAction(exp.ToString());

				throw exp;
			}
		}

		public void GammaMeshureDataInitial(List<object> inData)
		{
			try
			{
				dataPC = DataPC.Parse(inData);
				// The console's archive write pointer also serves as the record count.
				Archive.ArchiveItemsCount = (int)dataPC.PtrEEPROM;
				// Example: STATUS 0x41 sets both flags, while 0x01 sets only the memory flag.
				flagMemoryFilled = (dataPC.STATUS & 0x01) != 0;
				Archive.FlagArchiveMemoryFulled = flagMemoryFilled;
				flagBDError = (dataPC.STATUS & 0x40) != 0;
			}
			catch (Exception exp)
			{
				if (LogAction != null)
					LogAction(exp.ToString());

				throw exp;
			}
		}

		public void BetaMeshureDataInitial(List<object> inData)
		{
			try
			{
				BetaGammaData = BetaData.Parse(inData);
			}
			catch (Exception exp)
			{
				if (LogAction != null)
					LogAction(exp.ToString());

				throw exp;
			}
		}

		public void AlarmsInitial(List<object> inData)
		{
			try
			{
				Alarms = Alarms.Parse(inData);
			}
			catch (Exception exp)
			{
				if (LogAction != null)
					LogAction(exp.ToString());

				throw exp;
			}
		}
		public void NeutronMeshureDataInitial(List<object> inData)
		{
			try
			{
				NeutronData = NeutronData.Parse(inData);
			}
			catch (Exception exp)
			{
				if (LogAction != null)
					LogAction(exp.ToString());

				throw exp;
			}
		}

		public void AlphaMeshureDataInitial(List<object> inData)
		{
			try
			{
				AlphaData = AlphaData.Parse(inData);
			}
			catch (Exception exp)
			{
				if (LogAction != null)
					LogAction(exp.ToString());

				throw exp;
			}
		}

		/// <summary>
		/// The raw answer is appended to LastArchiveLog.txt before parsing. A record that fails to
		/// parse is logged and dropped instead of thrown.
		/// </summary>
		public void ArchiveDataInitial(List<object> inData)
		{
			File.AppendAllText("LastArchiveLog.txt", $"InData | {String.Join(" ", inData)} {Environment.NewLine}");

			ArchiveItem ai = null;
			try
			{
				ai = ArchiveItem.Get(
					IsDeviceOld
						? ArchiveItemStruct.ParseAsOldDevice(inData)
						: ArchiveItemStruct.Parse(inData)
				);
			}
			catch (Exception exp)
			{
				if (LogAction != null)
					LogAction(exp.ToString());
			}

			if (ai != null)
				Archive.ArchiveList.Add(ai);
		}

		#region commonMethods

		private List<object> Get(ZyablikRequestAddress request)
		{
			return Get(DataType.RD_PULT_FULL, (int)request);
		}

		/// <summary>
		/// Returns an empty list without touching the bus when no port exists. On success the
		/// watchdog resets; on an exception it is incremented and the exception is rethrown after
		/// logging.
		/// </summary>
		private List<object> Get(DataType dataType, int register)
		{
			List<object> data = new List<object>();
			byte[] request;
			byte[] answer;
			try
			{
				if (serialPortOperator == null)
					return data;

				request = dibusProvider.GetRegisterRequest((byte)dataType, register);
				answer = serialPortOperator.GetData(request);
				if (LogAction != null)
				{
					LogAction(" -> " + string.Join(" ", request));
					LogAction(" <- " + string.Join(" ", answer));
				}

				// Register 5 is REG_RD_ARCHIVE, so archive traffic is also written to
				// archiveDebugFileName.
				if (register == 5)
				{
					File.AppendAllText(
						archiveDebugFileName, 
						$"Запрос: {String.Join(" ", request)}{Environment.NewLine}Ответ: {String.Join(" ", answer)}{Environment.NewLine}"
					);
				}

				data = dibusProvider.ReseiveData(answer);
				watchDogCounter = 0;
			}
			catch (System.Exception exp)
			{
				watchDogCounter++;
				if (LogAction != null)
					LogAction(exp.ToString());

				throw exp;
			}
			return data;
		}

		/// <summary>
		/// An empty answer gives false without calling the handler. Errors are logged and reported
		/// as false, except for archive reads, which are rethrown to the caller.
		/// </summary>
		public bool InitialData(ZyablikRequestAddress request)
		{
			bool result = false;
			List<object> inData = null;
			try
			{
				inData = Get(request);
				if (inData.Count > 0)
				{
					DataReseive[request](inData);
					result = true;
				}
			}
			catch (System.Exception exp)
			{
				result = false;
				if (LogAction != null)
					LogAction(exp.ToString());

				if (request == ZyablikRequestAddress.Archive)
					throw exp;
			}

			return result;
		}

		/// <summary>
		/// The other reads run only if the settings read succeeded, and their results are ignored,
		/// so true only means the settings were read.
		/// </summary>
		public bool InitialDevice()
		{
			bool result = false;
			if (InitialData(ZyablikRequestAddress.Settings))
			{
				InitialData(ZyablikRequestAddress.GammaMeshure);
				InitialData(ZyablikRequestAddress.UPIAccumulator);
				InitialData(ZyablikRequestAddress.BDKGAccumulator);
				GetAlarms();
				result = true;
			}

			if (LogAction != null)
				LogAction("Initial device:  " + result.ToString());
			
			return result;
		}

		public bool SetData(PackageType packageType, DataType dataType, byte[] value)
		{
			bool result = false;
			try
			{
				byte[] message = this.dibusProvider.GetMessageMasterSendData((int)packageType, (int)dataType, value);
				result = Set(message);
			}
			catch (System.Exception exp)
			{
				if (LogAction != null)
					LogAction(exp.Message + " " + exp.TargetSite);
			}

			return result;
		}

		/// <summary>
		/// A false result from the confirmation wait counts as a watchdog failure, and true resets
		/// the counter.
		/// </summary>
		public bool Set(byte[] command)
		{
			if (LogAction != null)
				LogAction(" -> " + string.Join(" ", command));

			bool result = serialPortOperator.SendDiBusMessageWitnConfirm(command);
			if (!result)
				watchDogCounter++;
			else
				watchDogCounter = 0;

			return result;
		}

		/// <summary>
		/// Fourteen bins, IDs 0 to 13, with energies rising from 0.07 to 3.00 and pulse counts of
		/// zero.
		/// </summary>
		private void InitSpectrumList()
		{
			List<SpectrDataItem> list = new List<SpectrDataItem>() {
				new SpectrDataItem{ ID = 0, Energy = 0.07, Impuls = 0 },
				new SpectrDataItem{ ID = 1, Energy = 0.12, Impuls = 0 },
				new SpectrDataItem{ ID = 2, Energy = 0.18, Impuls = 0 },
				new SpectrDataItem{ ID = 3, Energy = 0.27, Impuls = 0 },
				new SpectrDataItem{ ID = 4, Energy = 0.38, Impuls = 0 },
				new SpectrDataItem{ ID = 5, Energy = 0.51, Impuls = 0 },
				new SpectrDataItem{ ID = 6, Energy = 0.66, Impuls = 0 },
				new SpectrDataItem{ ID = 7, Energy = 0.86, Impuls = 0 },
				new SpectrDataItem{ ID = 8, Energy = 1.15, Impuls = 0 },
				new SpectrDataItem{ ID = 9, Energy = 1.44, Impuls = 0 },
				new SpectrDataItem{ ID =10, Energy = 1.76, Impuls = 0 },
				new SpectrDataItem{ ID =11, Energy = 2.16, Impuls = 0 },
				new SpectrDataItem{ ID =12, Energy = 2.61, Impuls = 0 },
				new SpectrDataItem{ ID =13, Energy = 3.00, Impuls = 0 },
			};
			SpectrDataList = list;
		}

		/// <summary>
		/// Only clears the initialised flag; the port and the cached readings are left as they are.
		/// </summary>
		public void Stop()
		{
			isInitialized = false;
		}

		#endregion

		/// <summary>
		/// Decodes the bytes with the system default encoding and keeps the last token separated by
		/// a space or a newline. An answer that is not a byte array, or an error, yields an empty
		/// string.
		/// </summary>
		public string GetUPISoftVersion()
		{
			string result = string.Empty;
			try
			{
				List<object> inData = Get(DataType.RD_PULT_BAT, (int)Registers.REG_GET_UPI_Soft_Ver);
				if(inData[0] is byte[])
				{
					 string version = Encoding.Default.GetString((byte[])inData[0]);
					var splitted = version.Split(new string[] { " ", Environment.NewLine },StringSplitOptions.RemoveEmptyEntries);
					result = splitted[splitted.Length - 1];
				}
			}
			catch (System.Exception exp)
			{
				if (LogAction != null)
					LogAction(exp.Message + " " + exp.TargetSite);
			}
			return result;
		}

		/// <summary>
		/// BDType value 0 is None, so the device byte is shifted by one: 0 gives BDKG_R20D and 2
		/// gives BDZA_R5D. A non-byte answer leaves bdType unchanged.
		/// </summary>
		public bool InitialBDType()
		{
			bool result = false;
			try
			{	
				List<object> inData = Get(DataType.BD_BAT, (int)Registers.REG_GET_BD_TYPE);
				if (inData[0] is byte)
				{
					bdType = (BDType)((byte)inData[0] + 1);
					result = true;
				}
				if (LogAction != null)
					LogAction(String.Format("Received BD Type is {0}",bdType));
			}
			catch (System.Exception exp)
			{
				result = false;
				if (LogAction != null)
					LogAction(exp.Message + " " + exp.TargetSite);
			}
			return result;
		}
		/// <summary>
		/// Types other than the two R-5D units return false without any bus traffic.
		/// </summary>
		public bool InitialScreens(BDType bdtype)
		{
			int register;
			if (bdtype == BDType.BDZB_R5D)
				register = (int)BD_Registers.ScreensBeta;
			else if (bdtype == BDType.BDZA_R5D)
				register = (int)BD_Registers.ScreensAlpha;
			else
				return false;

			bool result = false;
			try
			{
				List<object> inData = Get(DataType.BD_BAT, register);
				if (inData[0] is byte)
				{
					alphabetaScreens = (byte)inData[0];
					result = true;
				}
				if (LogAction != null)
					LogAction($"Received Screens={Settings.cSCREEN} of BD Type is {bdType}");
			}
			catch (System.Exception exp)
			{
				result = false;
				if (LogAction != null)
					LogAction(exp.ToString());
			}
			return result;
		}
		public bool GetAlarms()
		{
			bool result = false;
			try
			{
				List<object> inData = Get(DataType.RD_PULT_FULL, (int)Registers.REG_GET_ALPHABETAALARMS);
				Alarms = Alarms.Parse(inData);
				result = true;
				if (LogAction != null)
					LogAction($"Received Alpha-Beta Alarms {bdType}");
			}
			catch (System.Exception exp)
			{
				result = false;
				if (LogAction != null)
					LogAction(exp.Message + " " + exp.TargetSite);
			}
			return result;
		}
		/// <summary>
		/// The year is sent as an offset from 2000, so a year below 2000 or above 2255 overflows
		/// Convert.ToByte and the method returns false.
		/// </summary>
		public bool SetDateTime(DateTime dtime)
		{
			try
			{
				DiBusMessage diBusMessage = new DiBusMessage();
				diBusMessage.SourceAddress = new byte[3] { 0x01, 0x01, 0x01 };
				diBusMessage.ReceiverAddress = pultDiBusAddress;
				diBusMessage.PackageType = PackageType.MasterSendData;
				diBusMessage.DataType = DataType.WR_TIME;
				byte year = Convert.ToByte(dtime.Year - 2000);
				byte month = Convert.ToByte(dtime.Month);
				byte day = Convert.ToByte(dtime.Day);
				byte hour = Convert.ToByte(dtime.Hour);
				byte minute = Convert.ToByte(dtime.Minute);
				byte second = Convert.ToByte(dtime.Second);
				diBusMessage.DataArray = new byte[9] { 0x14, year, month, day, hour, minute, second, 0x00, 0x00 };
				byte[] message = diBusMessage.GetMessageByteArray();

				return Set(message);
			}
			catch (Exception exp)
			{
				if (LogAction != null)
					LogAction(exp.Message + " " + exp.TargetSite);

				return false;
			}
		}

		/// <summary>
		/// If Alarms has not been read yet, the resulting exception is logged and false is
		/// returned.
		/// </summary>
		public bool SetAlphaBetaAlarms()
		{
			try
			{
				DiBusMessage diBusMessage = new DiBusMessage();
				diBusMessage.SourceAddress = new byte[3] { 0x01, 0x01, 0x01 };
				diBusMessage.ReceiverAddress = pultDiBusAddress;
				diBusMessage.PackageType = PackageType.MasterSendData;
				diBusMessage.DataType = DataType.RD_PULT_FULL;
				diBusMessage.DataArray = this.Alarms.ToByteArray();
				byte[] message = diBusMessage.GetMessageByteArray();

				return Set(message);
			}
			catch (System.Exception exp)
			{
				if (LogAction != null)
					LogAction(exp.Message + " " + exp.TargetSite);
			}
			return false;
		}
		/// <summary>
		/// The frame carries the register byte followed by alphabetaScreens. This method has no
		/// try/catch, so any exception reaches the caller.
		/// </summary>
		public bool SetAlphaBetaScreens()
		{
			int register;
			if (bdType == BDType.BDZB_R5D)
				register = (int)BD_Registers.ScreensBeta;
			else if (bdType == BDType.BDZA_R5D)
				register = (int)BD_Registers.ScreensAlpha;
			else
				return false;

			DiBusMessage diBusMessage = new DiBusMessage();
			diBusMessage.SourceAddress = new byte[3] { 0x01, 0x01, 0x01 };
			diBusMessage.ReceiverAddress = pultDiBusAddress;
			diBusMessage.PackageType = PackageType.MasterSendData;
			diBusMessage.DataType = DataType.BD_BAT;
			diBusMessage.DataArray = new byte[2] { (byte)register, alphabetaScreens };
			byte[] message = diBusMessage.GetMessageByteArray();

			return Set(message);
		}

		/// <summary>
		/// Example: a device clock 7 s behind gives a difference of 7, which is above 5, so the PC
		/// time is written. Within the limit nothing is sent and false is returned.
		/// </summary>
		private bool SynchronizeTime()
		{
			bool result = false;
			try
			{
				DateTime currentDeviceTime = (DateTime)Get(DataType.WR_TIME, (int)Registers.REG_TIME_WR)[0];
				double difference = Math.Abs((DateTime.Now - currentDeviceTime).TotalSeconds);

				if (difference > premissableDateTimeDifference)
					result = SetDateTime(DateTime.Now);
			}
			catch (System.Exception exp)
			{
				if (LogAction != null)
					LogAction(exp.Message + " " + exp.TargetSite);
			}
			return result;
		}

		/// <summary>
		/// Only a uint answer is accepted; anything else, or an exception, leaves -1 and triggers
		/// the fallback.
		/// </summary>
		public int GetArchiveItemsCount()
		{
			int archiveItemsCount = -1;
			try
			{
				List<object> count = Get(DataType.REG_PULT, (int)Registers.REG_GET_ARCHIVEITEMSCOUNT);
				if (count[0] is uint)
				{
					archiveItemsCount = Convert.ToInt32(count[0]);
				}
				if (LogAction != null)
					LogAction(String.Format("Received Archive Items Count {0}", archiveItemsCount));
			}
			catch (System.Exception exp)
			{
				if (LogAction != null)
					LogAction(exp.ToString());
			}

			if (archiveItemsCount == -1)  //Костыль Для старых приборов
			{
				archiveItemsCount = GetArchiveItemsCountForOldDevices();
			}
			return archiveItemsCount;
		}


		//Костыль
		public int GetArchiveItemsCountForOldDevices()
		{
			int archiveItemsCount = -1;
			try
			{
				// A new gamma reading supplies its archive pointer. When
				// Archive.FlagArchiveMemoryFulled is set the count becomes 902, and a failed
				// reading returns -1.
				if (InitialData(ZyablikRequestAddress.GammaMeshure))
				{
					archiveItemsCount = (int)dataPC.PtrEEPROM;
					if (Archive.FlagArchiveMemoryFulled)
						archiveItemsCount = 902; 
				}
				if (LogAction != null)
					LogAction(String.Format("Received Archive Items Count {0}", archiveItemsCount));
			}
			catch (System.Exception exp)
			{
				if (LogAction != null)
					LogAction(exp.Message + " " + exp.TargetSite);
			}
			return archiveItemsCount;
		}

		public bool SetPointerToCurrentArchiveItem(uint pointer)
		{
			try
			{
				DiBusMessage diBusMessage = new DiBusMessage();
				diBusMessage.SourceAddress = new byte[3] { 0x01, 0x01, 0x01 };
				diBusMessage.ReceiverAddress = pultDiBusAddress;
				diBusMessage.PackageType = PackageType.MasterSendData;
				diBusMessage.DataType = DataType.REG_PULT; 
				// Bytes are in machine order, which is little-endian on x86 and x64, so a pointer
				// of 300 is sent as 0x2C 0x01 0x00 0x00 after the 0x82 byte.
				byte[] pointerValue = BitConverter.GetBytes(pointer);
				diBusMessage.DataArray = new byte[] { 0x82, pointerValue[0], pointerValue[1], pointerValue[2], pointerValue[3] };
				byte[] message = diBusMessage.GetMessageByteArray();

				if (LogAction != null)
					LogAction("Set Pointer to Archive Item " + pointer.ToString());
				return Set(message);
			}
			catch (Exception exp)
			{
				if (LogAction != null)
					LogAction(exp.Message + " " + exp.TargetSite);
				return false;
			}
		}
	}
}
