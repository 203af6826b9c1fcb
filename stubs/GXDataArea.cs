// A plain stand-in for the web runtime that the page's base class comes from; no registry
// serves that runtime. It holds only what src/resulevalobj.cs calls: the namespaces of its
// using lines, and GXDataArea with InitializeDynEvents and setEventMetadata, plus the reading
// of a key's registered text that the runtime's part (example/) does. Nothing else: no hashing,
// no dispatch, no rendering.
using System.Collections.Generic;
namespace GeneXus.Application { }
namespace GeneXus.Metadata { }
namespace GeneXus.Cryptography { }
namespace GeneXus.Utils { }
namespace GeneXus.Reorg { }
namespace GeneXus.Resources { }
namespace GeneXus.Configuration { }
namespace GeneXus.Http
{
	public class GXDataArea
	{
		private readonly Dictionary<string, string> eventMetadata = new Dictionary<string, string>( );

		public virtual void InitializeDynEvents( )
		{
		}

		// Appends to what is already registered under the key, in call order, so that the two
		// halves of one event, or several events under one key, join into one text.
		protected void setEventMetadata( string EventName, string Metadata )
		{
			string registered;
			eventMetadata.TryGetValue( EventName, out registered );
			eventMetadata[EventName] = registered + Metadata;
		}

		// The joined text registered under the key, or null when nothing was.
		public string GetEventMetadata( string EventName )
		{
			string registered;
			return eventMetadata.TryGetValue( EventName, out registered ) ? registered : null;
		}
	}
}
