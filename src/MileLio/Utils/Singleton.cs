/*
 * Lazily creates a single shared T with its parameterless constructor the first time Instance is
 * read.
 */
namespace MileLio.Utils
{
    public abstract class Singleton<T>
        where T : new()
    {
        static T _instance;
        public static T Instance
        {
            get
            {
                if (_instance == null) _instance = new T();
                return _instance;
            }
        }
    }
}
