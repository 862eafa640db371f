// Stand-in for Enterprise Library's container (the library is not served here): it hands out
// databases by connection name, an empty name meaning the default database.
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    public class EnterpriseLibraryContainer
    {
        private static readonly EnterpriseLibraryContainer _current = new EnterpriseLibraryContainer();

        public static EnterpriseLibraryContainer Current
        {
            get { return _current; }
        }

        public T GetInstance<T>(string name) where T : Database
        {
            return (T)(string.IsNullOrEmpty(name) ? DatabaseFactory.CreateDatabase() : DatabaseFactory.CreateDatabase(name));
        }
    }
}
