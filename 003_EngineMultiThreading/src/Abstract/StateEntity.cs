using Engine.MultiThreading.Common;
using Engine.MultiThreading.Storage;

namespace Engine.MultiThreading.Abstract
{
	/// <summary>
	/// This class responsible for creating, loading and saving state of EntityObject.
	/// </summary>
	public abstract class StateEntity
	{
		#region Static Fields

		/// <summary>
		/// One static collection for the whole process, shared by every subclass, including each
		/// closed StateEntityTemplate&lt;T&gt;, since it lives in the non-generic base.
		/// </summary>
		private static TypeCollection supportedTypes = new TypeCollection();
		#endregion Static Fields

		#region Internal Static Properties

		internal static TypeCollection SupportedTypes
		{
			get
			{
				return supportedTypes;
			}
		}
		#endregion Internal Static Properties

		#region Constructors

		protected StateEntity()
		{
		}
		#endregion Constructors
	}

}
