/*
 * Typed list of MMS message parts over CollectionBase, whose members cast to or pass through the
 * untyped list, and which validates the whole set before sending.
 */
using System.Collections;

namespace DalvoTro
{
	public class MessagePartCollection : CollectionBase
	{
		public MessagePart this[int index]
		{
			get
			{
				return ((MessagePart) List[index]);
			}

			set
			{
				List[index] = value;
			}
		}

		public int Add(MessagePart value)
		{
			return List.Add(value);
		}

		public int IndexOf(MessagePart value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, MessagePart value)
		{
			List.Insert (index, value);
		}

		public void Remove(MessagePart value)
		{
			List.Remove(value);
		}

		public bool Contains(MessagePart value)
		{
			return List.Contains(value);
		}

		internal void ValidateMessagePartCollectionForSubmssion()
		{
			Hashtable uniqueMessagePartFilenames = new Hashtable();

			foreach (MessagePart msgPart in List)
			{
				msgPart.ValidateMessagePartForSubmssion();

				// Filenames are compared lower-cased, so "Logo.PNG" and "logo.png" count as
				// duplicates. The part's own validation has already ensured Filename is non-empty,
				// and the hashtable serves only as a set.
				string sFilename = msgPart.Filename.ToLower();

				if (uniqueMessagePartFilenames.ContainsKey (sFilename))
				{
					throw new QuaneLioClientSideException ("MessageParts found with duplicate filename: '" + msgPart.Filename + "'");
				}

				uniqueMessagePartFilenames [sFilename] = 1;
			}
		}
	}
}
