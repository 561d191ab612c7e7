/*
 * Keeps the last 24 samples of hour, temperature readings and SNMP values in three queues that add
 * fills together. Each array is cloned before queuing, so later changes to usb.temp_value or
 * SNMP.snmpCollection leave stored samples as they were.
 */
using System;
using System.Collections.Generic;
using ComDevLib;

namespace WebComDev
{
    static class chart
    {
        public static Queue<Int32> hours = new Queue<Int32>();
        public static Queue<float[]> tempQueue = new Queue<float[]>();
        public static Queue<int[]> snmpQueue = new Queue<int[]>();

        public static void add()
        {
            // Subtracting whole hours leaves the hour of day unchanged, so at 14:20 this stores
            // 14.
            Int32 hour = DateTime.Now.Subtract(TimeSpan.FromHours(24)).Hour;
            hours.Enqueue(hour);
            // Dropping the oldest sample past 24 keeps each queue at most 24 long.
            if (hours.Count > 24) hours.Dequeue();

            tempQueue.Enqueue((float[])usb.temp_value.Clone());
            if (tempQueue.Count > 24) tempQueue.Dequeue();

            snmpQueue.Enqueue((int[])SNMP.snmpCollection.Clone());
            if (snmpQueue.Count > 24) snmpQueue.Dequeue();
        }

        public static void clear()
        {
            hours.Clear();
            tempQueue.Clear();
            snmpQueue.Clear();
            // Seeds one fresh sample, so the queues hold one entry right after clearing.
            add();
        }
    }
}
