using System;
using System.IO.Ports;
using DiBusLib;
using Xunit;
using ZyablikLib;

namespace Pult.Tests
{
    /// <summary>
    /// xUnit creates one GammaDeviceLink for this collection and disposes it after the last test;
    /// DisableParallelization keeps the collection from running alongside others.
    /// </summary>
    [CollectionDefinition("device link", DisableParallelization = true)]
    public class DeviceLinkCollection : ICollectionFixture<GammaDeviceLink> { }

    [Collection("device link")]
    public class DeviceLinkTests
    {
        static readonly byte[] ConsoleAddress = { 0x03, 0xC8, 0xDB };
        readonly DeviceLink link;

        public DeviceLinkTests(GammaDeviceLink link)
        {
            this.link = link;
        }

        /// <summary>
        /// Opens the port and gives use a Zyablik that addresses the console. The port is closed
        /// even when an assert inside throws, so the next test can open it again. The lambdas
        /// return true only to fit Func.
        /// </summary>
        static T WithDevice<T>(string portName, Func<Zyablik, T> use)
        {
            var port = new SerialPort(portName, 115200) { ReadTimeout = 500, WriteTimeout = 200 };
            port.Open();
            try
            {
                var device = new Zyablik(port) { PultDiBusAddress = ConsoleAddress };
                return use(device);
            }
            finally
            {
                port.Close();
            }
        }

        [Fact]
        public void ConsoleIsFoundOnItsPortAndOnlyItsAddressAnswers()
        {
            byte[] address = new byte[3];

            // TestSerialPort fills address through ref with the address of the device that
            // answered.
            Assert.True(SerialPortOperator.TestSerialPort(ref address, link.PortName));
            Assert.Equal(ConsoleAddress, address);
            Assert.True(SerialPortOperator.PingDevice(ConsoleAddress, link.PortName));
            Assert.False(SerialPortOperator.PingDevice(new byte[] { 0x03, 0xC8, 0xDC }, link.PortName));
            // A port path that does not exist gives false rather than an exception.
            Assert.False(SerialPortOperator.PingDevice(ConsoleAddress, link.PortName + "-missing"));
        }

        [Theory]
        [InlineData(ZyablikRequestAddress.GammaMeshure)]
        [InlineData(ZyablikRequestAddress.Spectr)]
        [InlineData(ZyablikRequestAddress.BetaGammaMeashure)]
        [InlineData(ZyablikRequestAddress.AlphaMeashure)]
        [InlineData(ZyablikRequestAddress.NeutronMeashure)]
        [InlineData(ZyablikRequestAddress.UPIAccumulator)]
        [InlineData(ZyablikRequestAddress.BDKGAccumulator)]
        [InlineData(ZyablikRequestAddress.Alarms)]
        [InlineData(ZyablikRequestAddress.Settings)]
        public void EachReadingIsDecoded(ZyablikRequestAddress request)
        {
            WithDevice(link.PortName, device =>
            {
                Assert.True(device.InitialData(request));
                switch (request)
                {
                    case ZyablikRequestAddress.GammaMeshure:
                        Assert.InRange(device.dataPC.fPDoza, 1e-9f, 1e-4f);
                        Assert.InRange(device.dataPC.MONTH, 1, 12);
                        // The pointer field of the gamma reading must equal the archive record
                        // count the client holds.
                        Assert.Equal(device.Archive.ArchiveItemsCount, (int)device.dataPC.PtrEEPROM);
                        break;
                    case ZyablikRequestAddress.Spectr:
                        Assert.Equal(14, device.SpectrData.countV.Length);
                        Assert.Equal(1, device.SpectrumMeshureCounts);
                        break;
                    case ZyablikRequestAddress.BetaGammaMeashure:
                        Assert.True(device.BetaGammaData.BetaF > 0);
                        break;
                    case ZyablikRequestAddress.AlphaMeashure:
                        Assert.True(device.AlphaData.AlphaQ > 0);
                        break;
                    case ZyablikRequestAddress.NeutronMeashure:
                        Assert.True(device.NeutronData.fNeutron > 0);
                        break;
                    case ZyablikRequestAddress.UPIAccumulator:
                        Assert.InRange(device.UPIAccumulator.Charge, 1, 100);
                        break;
                    case ZyablikRequestAddress.BDKGAccumulator:
                        Assert.InRange(device.BDKGAccumulator.Charge, 1, 100);
                        break;
                    case ZyablikRequestAddress.Alarms:
                        Assert.True(device.Alarms.Alarm2Beta > device.Alarms.Alarm1Beta);
                        break;
                    case ZyablikRequestAddress.Settings:
                        Assert.True(device.IsInitialized);
                        // A gamma detector on new firmware reports as BDKG_R20D, and the console
                        // reports its own address.
                        Assert.Equal(BDType.BDKG_R20D, device.BDType);
                        Assert.Equal(ConsoleAddress, device.Settings.ucDibusAdrr);
                        break;
                }
                return true;
            });
        }

        [Fact]
        public void WritesAreConfirmedAndReadBack()
        {
            WithDevice(link.PortName, device =>
            {
                Assert.True(device.InitialDevice());
                Assert.True(device.SetDateTime(DateTime.Now));

                Params settings = device.Settings;
                // Both values move by a step, so the read-back compares against numbers the
                // console did not hold before.
                settings.AlarmMED = settings.AlarmMED + 0.25f;
                settings.TimeoutWrToArchive = settings.TimeoutWrToArchive + 30;
                Assert.True(device.SetData(PackageType.Request, DataType.RequestParam, settings.GetDataForSetParams()));
                Assert.True(device.InitialData(ZyablikRequestAddress.Settings));
                Assert.Equal(settings.AlarmMED, device.Settings.AlarmMED);
                Assert.Equal(settings.TimeoutWrToArchive, device.Settings.TimeoutWrToArchive);

                // The 7-value old-firmware layout, sent to a new-firmware console, must be
                // refused.
                Assert.False(device.SetData(PackageType.Request, DataType.RequestParam, settings.GetDataForSetParamsForOldDevice()));
                return true;
            });
        }

        [Fact]
        public void ArchiveRecordIsReadAtThePointer()
        {
            WithDevice(link.PortName, device =>
            {
                Assert.True(device.GetArchiveItemsCount() > 5);
                Assert.True(device.SetPointerToCurrentArchiveItem(5));
                // Reading Archive after setting the pointer must give the record at index 5, typed
                // gamma.
                Assert.True(device.InitialData(ZyablikRequestAddress.Archive));
                Assert.Equal(5, device.Archive.LastItem.ID);
                Assert.Equal(MeashuredValueType.Gamma, device.Archive.LastItem.ValueType);
                return true;
            });
        }

        [Theory]
        [InlineData("beta", BDType.BDZB_R5D, false)]
        [InlineData("alpha", BDType.BDZA_R5D, false)]
        [InlineData("neutron", BDType.Neutron, false)]
        [InlineData("--old", BDType.BDKG_R20D, true)]
        public void DetectorTypeAndFirmwareAreRecognised(string kind, BDType expected, bool old)
        {
            string[] args = old ? new[] { "--old" } : new[] { "--detector", kind };
            // A separate link with its own folder and processes, torn down when the test ends.
            using (var other = new DeviceLink(args))
            {
                WithDevice(other.PortName, device =>
                {
                    Assert.True(device.InitialDevice());
                    Assert.Equal(expected, device.BDType);
                    Assert.Equal(old, device.IsDeviceOld);
                    Assert.StartsWith(old ? "1." : "3.", device.GetUPISoftVersion());
                    return true;
                });
            }
        }
    }
}
