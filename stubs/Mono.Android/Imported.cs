// Stand-in for the Android platform: namespaces that the app imports but of which it uses no type.
namespace Android.Text.Format { static class Imported { } }
namespace Android.Provider { static class Imported { } }
namespace Android.Database.Sqlite { static class Imported { } }
namespace Java.Util.Concurrent { static class Imported { } }
