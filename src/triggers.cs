/*
 * tick walks the alert arrays by index and reads the current value of each alert's thermometer
 * from usb. fired holds the indexes of alerts that have already spoken. A value out of range adds
 * its index and speaks only when the index is new; a value in range removes it, which rearms the
 * alert.
 */
using System.Collections.Generic;
using ComDevLib;

namespace WebComDev
{
    /// <summary>
    /// Alerts: a named thermometer leaving its range is announced once, until it is back in range.
    /// </summary>
    static class triggers
    {
        private static readonly HashSet<int> fired = new HashSet<int>();

        public static void tick()
        {
            Alrt alerts = Alrt.getAlerts;
            for (int i = 0; i < alerts.sensor.Length; i++)
            {
                string name = usb.temp_names[alerts.sensor[i]];
                float value = usb.temp_value[alerts.sensor[i]];
                // Skipped alerts leave fired unchanged, so a lost reading neither rearms an alert
                // nor fires it.
                if (string.IsNullOrEmpty(name) || float.IsNaN(value)) continue;

                // The bounds are inclusive: with min 5 and max 30, a reading of 30 is in range and
                // 30.1 fires.
                if (value < alerts.min[i] || value > alerts.max[i])
                {
                    if (fired.Add(i))
                    {
                        string say = random.generate(alerts.text[i], name, value.ToString());
                        logs.addSting(say, 3);
                        TTS.say(say, false);
                    }
                }
                else
                {
                    fired.Remove(i);
                }
            }
        }
    }
}
