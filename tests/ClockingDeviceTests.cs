/*
 * Tests the clocking terminal configuration data layer: that a deactivated terminal drops out of
 * the active lookup, and that a stored file path survives a round trip into its entity.
 */
using System;
using System.Data;
using DAL;
using EAL;
using Xunit;

namespace Tests
{
    public class ClockingDeviceTests
    {
        [Fact]
        public void DeactivatedTerminalIsLeftOutOfTheActiveList()
        {
            clsClockingDeviceConfigurationDAL dal = new clsClockingDeviceConfigurationDAL();
            // Terminals are kept on loopback addresses.
            decimal id = dal.InsertUpdate(new clsClockingDeviceConfigurationEAL { ClockingDeviceIDref = 1, DeviceID = 3, IPAddress = "127.0.0.3", PortNumber = "5010", TerminalName = "Door", IsActive = true });

            dal.ActivateInActivate(id, false);

            // Flag 1 is expected to leave out the deactivated terminal, while 0 still returns it.
            Assert.Equal(0, dal.SelectCustomRecords(new clsClockingDeviceConfigurationEAL { ClockingDeviceConfigurationID = id }, 1).Rows.Count);
            Assert.Equal(1, dal.SelectCustomRecords(new clsClockingDeviceConfigurationEAL { ClockingDeviceConfigurationID = id }, 0).Rows.Count);
        }

        [Fact]
        public void TerminalReadBackIntoItsEntityKeepsItsFilePath()
        {
            clsClockingDeviceConfigurationDAL dal = new clsClockingDeviceConfigurationDAL();
            decimal id = dal.InsertUpdate(new clsClockingDeviceConfigurationEAL { ClockingDeviceIDref = 5, FilePath = "/srv/csv", TerminalName = "CSV", IsActive = true });
            DataSet read = new DataSet();
            // Copy gives a table with no owning DataSet, as Tables.Add requires. The entity
            // constructor takes a DataSet.
            read.Tables.Add(dal.SelectCustomRecords(new clsClockingDeviceConfigurationEAL { ClockingDeviceConfigurationID = id }, -1).Copy());

            Assert.Equal("/srv/csv", new clsClockingDeviceConfigurationEAL(read).FilePath);
        }
    }
}
