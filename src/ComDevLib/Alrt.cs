namespace ComDevLib
{
    /// <summary>
    /// Alerts as parallel arrays: thermometer number, allowed range and the phrase said outside it.
    /// </summary>
    public class Alrt
    {
        public static Alrt getAlerts = new Alrt();

        public int[] sensor = new int[0];
        public float[] min = new float[0];
        public float[] max = new float[0];
        public string[] text = new string[0];

        public Alrt Load(string file)
        {
            return XmlFile.Load(file, this);
        }
    }
}
