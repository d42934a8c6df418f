namespace MonitorBalanca.Core.Utils
{
    // Pasta comum à Interface e ao Service: balanca.db, config.ini e logs.
    public static class SharedPaths
    {
        /// <summary>
        /// CommonApplicationData is shared by all users, so the Interface and the Service resolve
        /// the same folder.
        /// </summary>
        private static string _sharedFolderPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "MonitorBalanca");

        public static string SharedFolderPath
        {
            get
            {
                // Creates the folder on every read so callers can write into it directly.
                // CreateDirectory does nothing when the folder already exists.
                Directory.CreateDirectory(_sharedFolderPath);
                return _sharedFolderPath;
            }
            // Does not create the folder; that happens on the next read.
            set => _sharedFolderPath = value;
        }
    }
}
