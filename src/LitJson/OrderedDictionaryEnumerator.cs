/*
 * Wraps a generic enumerator of string-to-JsonData pairs so it can be consumed as a non-generic
 * IDictionaryEnumerator. Every member forwards to the wrapped enumerator.
 */
using System.Collections;
using System.Collections.Generic;

namespace LitJson {
	internal class OrderedDictionaryEnumerator : IEnumerator, IDictionaryEnumerator {

		IEnumerator<KeyValuePair<string, JsonData>> list_enumerator;
		
		
		public OrderedDictionaryEnumerator (IEnumerator<KeyValuePair<string, JsonData>> enumerator)
		{
			list_enumerator = enumerator;
		}
		
		
		public object Current {
			// Returns a boxed DictionaryEntry rather than the KeyValuePair, as non-generic
			// dictionary iteration expects.
			get { return Entry; }
		}
		
		public DictionaryEntry Entry {
			get {
				KeyValuePair<string, JsonData> curr = list_enumerator.Current;
				return new DictionaryEntry (curr.Key, curr.Value);
			}
		}
		
		public object Key {
			get { return list_enumerator.Current.Key; }
		}
		
		public object Value {
			get { return list_enumerator.Current.Value; }
		}
		
		public bool MoveNext ()
		{
			return list_enumerator.MoveNext ();
		}
		
		public void Reset ()
		{
			// Whether reset is supported depends entirely on the wrapped enumerator.
			list_enumerator.Reset ();
		}
	}
}
