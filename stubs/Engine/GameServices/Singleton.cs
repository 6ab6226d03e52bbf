// Stands in for Stan's Assets' SA.Common.Pattern.Singleton<T>: one T, made on first use.
namespace SA.Common.Pattern
{
	public class Singleton<T> where T : class, new()
	{
		static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
					instance = new T();
				return instance;
			}
		}
	}
}
