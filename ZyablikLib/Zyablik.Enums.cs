/*
 * Numeric codes exchanged with the device: register numbers, the request kinds InitialData
 * dispatches on, detector types, threshold states, measured-value kinds and a GPS validity flag.
 * These numbers are sent on the bus or compared with answers, so changing one changes what the
 * device is asked for or how its answer is read. ZyablikRequestAddress reuses several Registers
 * values.
 */
using System.ComponentModel;

namespace ZyablikLib
{
	/// <summary>
	/// Values are explicit and not in order (REG_AM2_ADR, 24, comes before REG_TIME_WR, 20), so a
	/// new entry needs its own explicit value.
	/// </summary>
	public enum Registers
	{
		/// <summary>
		/// Регистр данных ПК	:	чтение (доступен по [1,1,1] адресу)
		/// </summary>
		REG_PC_DATA = 0,

		/// <summary>
		/// Регистр данных БД (БДКГ-Р20Д) : чтение (доступен по [1,1,1] адресу)
		/// </summary>
		REG_BD_BAT_DATA = 1,

		/// <summary>
		/// Регистр данных измерения альфа - селективного детектора (АСД): чтение
		/// (доступен по [1,1,1] адресу)
		/// </summary>
		REG_AM_DATA = 2,

		/// <summary>
		/// Регистр полных данных БД: чтение
		/// </summary>
		REG_BD_FULL_DATA = 3,

		/// <summary>
		/// Регистр данных ПУЛТ : чтение (доступен по [1,1,1] адресу)
		/// </summary>
		REG_PULT_BAT_DATA = 4,

		/// <summary>
		/// Регистр данных при чтении архивов: чтение	(доступен по [1,1,1][3,200,219] адресу)
		/// </summary>
		REG_RD_ARCHIVE = 5,

		/// <summary>
		/// Регистр полных данных БД
		/// </summary>
		REG_PULT_FULL_DATA = 6,

		/// <summary>
		/// Регистр адреса пульта при передаче полных данных в широковещательном
		/// режиме: запись (доступен по [1,1,1] адресу)
		/// </summary>
		REG_PULT_ADR = 10,

		/// <summary>
		/// Регистр текущего адреса АСД
		/// </summary>
		nREG_AM1_ADR = 11,

		/// <summary>
		/// Регистр параметров настроек:
		///чтение (доступен по [1,1,1][3,200,219] адресу).
		///запись (доступен по [3,200,219][3,200,219] адресу).
		///При записи слова отвечает контрольной суммой принятых параметров
		/// </summary>
		REG_PARAM_RD_DATA = 17,

		/// <summary>
		/// Регистр параметров настроек
		/// </summary>
		REG_PARAM_WR_DATA = 18,

		/// <summary>
		/// Регистр текущего адреса архивной памяти: чтение (доступен по [1,1,1]
		/// адресу). запись (доступен по [3,200,219][3,200,219] адресу)
		/// </summary>
		REG_AM1_ADR = 19,

		/// <summary>
		/// Регистр текущего адреса АСД
		/// </summary>
		REG_AM2_ADR = 24,

		/// <summary>
		/// Регистр установки календаря: запись (доступен по [1,1,1][3,200,219] адресу)
		/// </summary>
		REG_TIME_WR = 20,

		/// <summary>
		/// Регистр команд ПК: запись (доступен по [1,1,1][3,200,219] адресу)
		/// </summary>
		REG_COMMAND_PC = 22,

		/// <summary>
		/// Регистр команд для ВЧ-блока: запись
		/// </summary>
		REG_COMMAND_BD = 23,

		/// <summary>
		/// Регистр ДОЗА_РЕС ПК: чтение (доступен по[3,200,219][3,200,219] адресу)
		/// </summary>
		REG_DOZA_RES = 58,

		/// <summary>
		/// Регистр обработки прерываний для ВЧ-блока: запись
		/// </summary>
		REG_SET_TIME_0_5 = 59,

		/// <summary>
		/// Регистр обработки прерываний для ВЧ-блока: запись
		/// </summary>
		REG_SET_TIME_1_0 = 60,

		/// <summary>
		/// Регистр обработки прерываний для ВЧ-блока: запись
		/// </summary>
		REG_SET_TIME_2_0 = 61,

		/// <summary>
		/// Read with DataType.RD_PULT_BAT; the answer is a byte array holding the firmware version
		/// text.
		/// </summary>
		REG_GET_UPI_Soft_Ver = 250,

		// ----------------------------- ДЛЯ БЕТА-ГАММА ДЕТЕКТОРА -----
		REG_RADIO = 0x20,

		// ----------------------------- ДЛЯ БЧ-Блока -----------------
		REG_GET_BD_TYPE = 0x21,

		// ----------------------------- ДЛЯ БЧ-Блока Р-5Д -----------------
		REG_GET_ALPHABETAALARMS = 0x22,

		//При записи регистра сервисной информации значение типа uint с адреса 3:200:219  адреса 1:1:1
		//будут записанны по адресу 3:200:219  адресу 3:200:219 и установится указатель на текущую запись 
		//архива (обычная переменная ptrEEPROM микроконтроллера ПК) начиная с которой будут пищаться последующие записи.  
		//Необходимо для записи новых значений архива в новом приборе
		REG_GET_ARCHIVEITEMSCOUNT = 0x80,
		REG_GPS_MODE = 0x81,
		//При чтении регистра сервисной информации по адресу 3:200:219 адресу 1:1:1 возвращается указатль  (несоответвие) на 
		//текущую запись архива (обычная переменная ptrEEPROM микроконтроллера ПК) начиная с которой будут пищаться последующие записи. 
		//Необходимо для чтения новых значений архива в новом приборе
		REG_PC_ARCHIVE_COUNTER = 0x82,
		REG_GPS_EX_DATA = 0x83,
	}

	/// <summary>
	/// Registers on the detector unit, sent with DataType.BD_BAT. Their values equal REG_COMMAND_BD
	/// and REG_AM2_ADR, but as a separate enum they are never mixed up in code.
	/// </summary>
	internal enum BD_Registers
	{
		ScreensBeta = 23,
		ScreensAlpha = 24
	}

	/// <summary>
	/// Each value is the register number that Get reads from the console, and each has a handler in
	/// InitnalDataReceiver. The first seven alias Registers, and the three measurement kinds use
	/// plain numbers.
	/// </summary>
	public enum ZyablikRequestAddress
	{
		BDKGAccumulator = Registers.REG_BD_BAT_DATA,
		Spectr = Registers.REG_BD_FULL_DATA,
		UPIAccumulator = Registers.REG_PULT_BAT_DATA,
		Archive = Registers.REG_RD_ARCHIVE,
		GammaMeshure = Registers.REG_PC_DATA,
		Settings =Registers.REG_PARAM_RD_DATA,
		Alarms = Registers.REG_GET_ALPHABETAALARMS,
		BetaGammaMeashure = 0x60,
		AlphaMeashure = 0x40,
		NeutronMeashure = 0x90
	}

	/// <summary>
	/// Order matters: InitialBDType adds one to the device's type byte, so None never comes from
	/// the device, and inserting a member would shift every mapping.
	/// </summary>
	public enum BDType : byte
	{
		None,
		/// <summary>
		/// БДКГ
		/// </summary>
		BDKG_R20D,

		/// <summary>
		/// Р-5Д
		/// </summary>
		BDZB_R5D,

		/// <summary>
		/// Р-5Д
		/// </summary>
		BDZA_R5D,

		Neutron,

		/// <summary>
		/// ДКРВ-2
		/// </summary>
		Other 
	}

	/// <summary>
	/// State of a measured value against the two alarm levels A1 and A2.
	/// </summary>
	public enum ValueStatusEnum
	{
		/// <summary>
		/// Порог в норме
		/// </summary>
		Normal,

		/// <summary>
		/// Превышение порога А1(А1=А2)
		/// </summary>
		Alarm1Exceeding,

		/// <summary>
		/// Превышение порога А2
		/// </summary>
		Alarm2Exceeding
	}
	
	/// <summary>
	/// Values step by 0x20, and the Description attribute holds the display symbol.
	/// </summary>
	public enum MeashuredValueType
	{
		[Description("Unknown")]
		Unknown = 0x00,// 00 0000 Неизмеренное значение
		[Description("γ")]
		Gamma = 0x20,// 01 0000 Гамма
		[Description("β")]
		Beta = 0x40,// 10 0000 Бета
		[Description("α")]
		Alpha = 0x60,// 11 0000 Альфа
		[Description("Ν")]
		Neutron = 0x80, // 1000 0000 Нейтроны
	}

	/// <summary>
	/// Validity as a raw value of 0 or 1.
	/// </summary>
	public enum GPSValidation
	{
		Invalid = 0x00,
		Valid = 0x01
	}
}
