/*
 * Runs one full write and read of device settings over a serial port. One case uses the arguments
 * for a newer detector, the other for old firmware. The device is initialised and its settings are
 * copied into a PropertiesSet. Several properties are edited with ValidateValue and marked
 * changed. They are then copied back with PropertiesToParams and packed into a request that
 * SetData sends. Finally the settings are fetched again with InitialData into a fresh
 * PropertiesSet, so the checks see what the device stored, not the local objects.
 */
using System.IO.Ports;
using System.Windows.Forms;
using DiBusLib;
using Pult;
using Xunit;
using ZyablikLib;

namespace Pult.Tests
{
    public class SettingsRoundTripTests
    {
        // The grid edited as a user edits it, written as MainForm's WriteSettingsFromDataGridView
        // writes it, and read back as its Read button reads it.
        [Theory]
        [InlineData("--detector beta", "timeoutWriteToArchive", 90)]
        [InlineData("--old", "writeTorchiveMode", 2)]
        public void EditedGridIsWrittenAndReadBack(string deviceArgs, string archiveKey, int archiveValue)
        {
            // The arguments are split at spaces. The link is disposed only after the finally block
            // below has closed the port.
            using (var link = new DeviceLink(deviceArgs.Split(' ')))
            {
                var port = new SerialPort(link.PortName, 115200) { ReadTimeout = 500, WriteTimeout = 200 };
                port.Open();
                try
                {
                    var device = new Zyablik(port);
                    Assert.True(device.InitialDevice());
                    var grid = new PropertiesSet(new Translation());
                    grid.DeviceToProperties(device);

                    // Inverting the current value guarantees a real change, whatever the device
                    // held before.
                    bool search = !(bool)grid.PropertiesDict["flSeach"].ReturnValue();
                    // The comma form must parse to 2.75f, which is checked after read-back.
                    Edit(grid, "alarmMED", "2,75");
                    Edit(grid, "flSeach", search);
                    // the interval is typed, the old firmware's frequency is chosen from the combo box
                    DataGridViewCell archiveCell = grid.PropertiesDict[archiveKey].GetDataGridVewRow().Cells[1];
                    // The archive value is either typed as text or taken as the combo item at
                    // index archiveValue. In both cases it reads back as that index.
                    Edit(grid, archiveKey, archiveCell is DataGridViewComboBoxCell ? ((DataGridViewComboBoxCell)archiveCell).Items[archiveValue] : archiveValue.ToString());
                    // The rejected 300 must not reach the device; read-back contrast is still 5.
                    Assert.False(grid.PropertiesDict["cCONTRAST"].ValidateValue("300"));
                    Assert.True(grid.IsCommonParamsChanged());

                    grid.PropertiesToParams(device);
                    // Old firmware is sent a packet built by its own method.
                    byte[] bytes = device.IsDeviceOld ? device.Settings.GetDataForSetParamsForOldDevice() : device.Settings.GetDataForSetParams();
                    Assert.True(device.SetData(PackageType.Request, DataType.RequestParam, bytes));
                    if (device.BDType == BDType.BDZA_R5D || device.BDType == BDType.BDZB_R5D)
                        Assert.True(device.SetAlphaBetaScreens());
                    // Alarm writing is expected to succeed for newer devices and to fail for old
                    // firmware.
                    Assert.Equal(!device.IsDeviceOld, device.SetAlphaBetaAlarms());

                    Assert.True(device.InitialData(ZyablikRequestAddress.Settings));
                    var read = new PropertiesSet(new Translation());
                    read.DeviceToProperties(device);
                    Assert.Equal(2.75f, (float)read.PropertiesDict["alarmMED"].ReturnValue());
                    Assert.Equal(search, (bool)read.PropertiesDict["flSeach"].ReturnValue());
                    Assert.Equal(archiveValue, (int)read.PropertiesDict[archiveKey].ReturnValue());
                    Assert.Equal(5, (int)read.PropertiesDict["cCONTRAST"].ReturnValue());
                }
                finally
                {
                    port.Close();
                }
            }
        }

        static void Edit(PropertiesSet grid, string key, object cellValue)
        {
            // A rejected value stops the test here instead of being written silently.
            Assert.True(grid.PropertiesDict[key].ValidateValue(cellValue));
            grid.PropertiesDict[key].IsChanged = true;
        }
    }
}
