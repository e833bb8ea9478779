// interruttori di debug
public static class DebugConstants
{
    public static class Debug
    {
        /// <summary>
        /// These are plain static fields, not const, so code can switch them at run time.
        /// </summary>
        public static bool test = false;
        public static bool debugUtility = false;
    }
}
