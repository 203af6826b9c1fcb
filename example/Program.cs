using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GeneXus.Programs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace Example
{
	// Does the web runtime's part: creates the page, has it register its events, and prints,
	// for each key named on the command line, each entry's handler, iparms and oparms.
	public static class Program
	{
		public static int Main( string[] args )
		{
			resulevalobj page = new resulevalobj( );
			page.InitializeDynEvents( );
			foreach (string key in args)
			{
				string text = page.GetEventMetadata( key );
				if (text == null)
				{
					Console.Error.WriteLine( "No event is registered under the key " + key );
					return 1;
				}
				foreach (JObject entry in ReadEntries( text ))
				{
					Console.WriteLine( key + " -> " + entry["handler"] );
					Console.WriteLine( "  iparms: " + string.Join( ", ", Names( entry["iparms"] ) ) );
					Console.WriteLine( "  oparms: " + string.Join( ", ", Names( entry["oparms"] ) ) );
				}
			}
			return 0;
		}

		// Reads each object in a key's joined text; several events under one key follow one another.
		public static List<JObject> ReadEntries( string text )
		{
			List<JObject> entries = new List<JObject>( );
			using (JsonTextReader reader = new JsonTextReader( new StringReader( text ) ) { SupportMultipleContent = true })
			{
				while (reader.Read( ))
				{
					entries.Add( JObject.Load( reader ) );
				}
			}
			return entries;
		}

		// The name of each parameter in registered order: its variable (av), else its control (ctrl).
		public static IEnumerable<string> Names( JToken parms )
		{
			return parms.Select( parm => (string)( parm["av"] ?? parm["ctrl"] ) );
		}
	}
}
