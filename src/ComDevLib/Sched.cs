/*
 * Holds the scheduler entries as four parallel lists, where index i across mode, time, action and
 * obj makes one entry. Load returns the read instance, or this one when reading fails. Save writes
 * the file and logs the change only when asked.
 */
using System.Collections.Generic;

namespace ComDevLib
{
    /// <summary>
    /// Scheduler entries as parallel lists; times are written as yyyy-MM-dd HH:mm:ss.
    /// </summary>
    public class Sched
    {
        public static Sched getSchedule = new Sched();

        public List<string> mode = new List<string>();
        public List<string> time = new List<string>();
        public List<string> action = new List<string>();
        public List<string> obj = new List<string>();

        public Sched Load(string file)
        {
            return XmlFile.Load(file, this);
        }

        public void Save(string file, bool log)
        {
            XmlFile.Save(file, this);
            if (log) logs.addSting("Расписание изменено", 2);
        }
    }
}
