#region Using Directives

using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

#endregion Using Directives

namespace Engine.MultiThreading.Common
{
	// This class doesn't serializable because it's data can contains non serializable instance.
	// If you want to use this class with "Remoting" it's necessary to set ISerializable interface implementation in derived classes.
	public class ContextSettings : IEnumerable<KeyValuePair<string, object>>
	{
		/// <summary>
		/// Settings are stored by name with object values, so an entry can hold an instance that
		/// cannot be serialized.
		/// </summary>
		private Dictionary<string, object> dictionary = new Dictionary<string,object>();

		public object this[string name]
		{
			get
			{
				// An absent name reads as null.
				object value;
				dictionary.TryGetValue(name, out value);
				return value;
			}
			set
			{
				dictionary[name] = value;
			}
		}

		public bool Contains(string settingName)
		{
			return dictionary.ContainsKey(settingName);
		}

		public void Clear()
		{
			dictionary.Clear();
		}

		/// <summary>
		/// Takes another container as its source, so settings can be copied between contexts.
		/// </summary>
		public void ImportSettings(ContextSettings sourceSettings)
		{
			// An entry of the source replaces one of the same name here.
			foreach (KeyValuePair<string, object> setting in sourceSettings.dictionary)
			{
				dictionary[setting.Key] = setting.Value;
			}
		}

		#region IEnumerable<KeyValuePair<String,Object>> Members

		/// <summary>
		/// Implemented explicitly, so foreach over a ContextSettings value resolves to this generic
		/// enumerator, not the non-generic one below.
		/// </summary>
		IEnumerator<KeyValuePair<string, object>> IEnumerable<KeyValuePair<string, object>>.GetEnumerator()
		{
			return dictionary.GetEnumerator();
		}

		#endregion IEnumerable<KeyValuePair<String,Object>> Members

		#region IEnumerable Members

		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return dictionary.GetEnumerator();
		}

		#endregion IEnumerable Members
	}

}
