namespace ComDevLib
{
    public static class AppLocation
    {
        // Folder of the program, set by Main.
        public static string softDIR;
        // Id of the ComDev board this copy is licensed to; any other board runs in demo mode.
        public const string softID = "CD10-4F2A-91C7";
    }
}
