/*
 * Checks the SNMP poll and chart history against the live agent. The poll gives one positive value
 * per configured OID. With a wrong community, the first value becomes zero and a log line names
 * that OID. A clear keeps a single chart row.
 */
using System.Linq;
using ComDevLib;
using Xunit;

namespace WebComDev.Tests
{
    // Through the snmpd that test.sh starts with stubs/snmpd.conf.
    public class ChartTests
    {
        [Fact]
        public void SnmpValuesAreReadFromTheAgent()
        {
            TestEnv.Reset();
            new CheckTimer().snmpChecker();
            Assert.Equal(Sett.getSettings.snmp_oid.Length, SNMP.snmpCollection.Length);
            Assert.True(SNMP.snmpCollection.All(value => value > 0));

            Sett.getSettings.snmp_community = "wrong";
            SNMP.Check();
            Assert.Equal(0, SNMP.snmpCollection[0]);
            Assert.True(TestEnv.Logged("SNMP " + Sett.getSettings.snmp_oid[0]));
        }

        [Fact]
        public void ClearLeavesOneFreshChartRow()
        {
            TestEnv.Reset();
            chart.add();
            chart.add();
            usb.temp_value[0] = 7f;
            // clr 2 at level 3 leaves one new chart row built from the current readings, so that
            // row holds the 7 set just before.
            Assert.True(Commands.do_commands("clr", "2", 3));
            Assert.Single(chart.hours);
            Assert.Equal(7f, chart.tempQueue.Single()[0]);
            Assert.Single(chart.snmpQueue);
        }
    }
}
