/*
 * Checks the page's registered events by building the page, having it register its events, and
 * parsing each key's joined text with Program.ReadEntries. The tests then compare parameter lists
 * between events: Refresh against Save, Modify and Cancel, and the validators against a single
 * feedback field. Every call to Entries builds a fresh page, so no registration carries over
 * between lookups or tests.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using GeneXus.Programs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
namespace Tests
{
	public class EventMetadataTests
	{
		// The fields that only Save reads, AV9EvFec through AV73EvPermEdicion.
		private static readonly string[] EditableFields = { "AV9EvFec", "AV71EvJuiGlobal", "AV72EvCFunId", "AV27EvRObs", "AV24EvOObs", "AV38EvPuntFuertes", "AV37EvPuntDebiles", "AV39EvRecomendaciones", "AV7EvCalifREval", "AV6EvCalifAEval", "AV60EvPostulado", "AV61EvPostFund", "AV59EEGId1", "AV65EvUltFecModEvaluado", "AV74EvFunPublicar", "AV73EvPermEdicion" };

		/// <summary>
		/// A new page per call matters because setEventMetadata appends, so registering twice on
		/// one page would double every entry.
		/// </summary>
		private static List<JObject> Entries( string key )
		{
			resulevalobj page = new resulevalobj( );
			page.InitializeDynEvents( );
			return Program.ReadEntries( page.GetEventMetadata( key ) );
		}

		/// <summary>
		/// Each parameter becomes compact JSON, so two parameters match only when every property
		/// agrees (hsh and prop included), not just the name.
		/// </summary>
		private static List<string> Parms( JObject entry, string list )
		{
			return entry[list].Select( parm => parm.ToString( Formatting.None ) ).ToList( );
		}

		[Fact]
		public void RefreshReturnsNoTextOrRatingField( )
		{
			JObject refresh = Assert.Single( Entries( "REFRESH" ) );
			Assert.Equal( "Refresh", (string)refresh["handler"] );
			string[] flags = { "AV93modoCompromiso", "AV98modoSeguimiento", "AV94deshabilitaTodo", "AV80EvFeedback", "AV81serverDate" };
			// An output parameter passes if it sets a control property, has no variable, or is one
			// of the five mode and feedback flags.
			Assert.All( refresh["oparms"], parm => Assert.True( parm["prop"] != null || parm["av"] == null || flags.Contains( (string)parm["av"] ), parm.ToString( ) ) );
		}

		[Fact]
		public void SaveSendsEditableFieldsAndReturnsRefreshState( )
		{
			JObject refresh = Entries( "REFRESH" ).Single( );
			JObject save = Assert.Single( Entries( "ENTER" ) );
			Assert.Equal( "E11442", (string)save["handler"] );
			// Assert.Subset takes the superset first: Refresh's inputs must all appear in Save's,
			// and Save's names must all be editable fields.
			Assert.Subset( new HashSet<string>( Parms( save, "iparms" ) ), new HashSet<string>( Parms( refresh, "iparms" ) ) );
			Assert.Subset( new HashSet<string>( Program.Names( save["iparms"] ) ), new HashSet<string>( EditableFields ) );
			Assert.All( save["iparms"].Where( parm => EditableFields.Contains( (string)parm["av"] ) ), parm => Assert.Null( parm["hsh"] ) );
			List<string> refreshOut = Parms( refresh, "oparms" );
			List<string> saveOut = Parms( save, "oparms" );
			// Save's outputs must end with Refresh's, in order; with 5 Refresh outputs and 8 Save
			// outputs, Save's last 5 are compared.
			Assert.Equal( refreshOut, saveOut.Skip( saveOut.Count - refreshOut.Count ) );
			Assert.Contains( "AV51SDTEvObjResItem", Program.Names( save["oparms"] ) );
			Assert.Contains( "AV47modo", Program.Names( save["oparms"] ) );
		}

		[Fact]
		public void ModifySendsRefreshInputsAndReturnsModeFirst( )
		{
			JObject refresh = Entries( "REFRESH" ).Single( );
			JObject modify = Assert.Single( Entries( "'MODIFICAR'" ) );
			Assert.Equal( "E12442", (string)modify["handler"] );
			Assert.Equal( new HashSet<string>( Parms( refresh, "iparms" ) ), new HashSet<string>( Parms( modify, "iparms" ) ) );
			Assert.Equal( "AV47modo", (string)modify["oparms"][0]["av"] );
			// Skipping the leading AV47modo leaves exactly Refresh's outputs.
			Assert.Equal( Parms( refresh, "oparms" ), Parms( modify, "oparms" ).Skip( 1 ) );
		}

		[Fact]
		public void CancelMirrorsModify( )
		{
			JObject modify = Entries( "'MODIFICAR'" ).Single( );
			JObject cancel = Assert.Single( Entries( "'CANCELAR'" ) );
			Assert.Equal( "E13442", (string)cancel["handler"] );
			Assert.Equal( Parms( modify, "iparms" ), Parms( cancel, "iparms" ) );
			Assert.Equal( Parms( modify, "oparms" ), Parms( cancel, "oparms" ) );
		}

		[Fact]
		public void ValidatorsCarryOnlyFeedback( )
		{
			string[] keys = { "VALIDV_EVFECINI", "VALIDV_EVFECFIN", "VALIDV_EVINGINI", "VALIDV_EVINGFIN", "VALIDV_EVAUTEDFECING", "VALIDV_EVAUTEHFECING", "VALIDV_EVFEC", "VALIDV_EVULTFECMODEVALUADO" };
			foreach (string key in keys)
			{
				JObject validator = Assert.Single( Entries( key ) );
				// The handler name derives from the key: "VALIDV_EVFEC" gives "E" plus "vfec", so
				// "Validv_Evfec".
				Assert.Equal( "Validv_" + key.Substring( 7, 1 ) + key.Substring( 8 ).ToLowerInvariant( ), (string)validator["handler"] );
			}
			List<JObject> nullEntries = Entries( "NULL" );
			// Two validators share the "NULL" key, and their objects stay in registration order.
			Assert.Equal( new[] { "Validv_Gxv9", "Validv_Gxv10" }, nullEntries.Select( entry => (string)entry["handler"] ) );
			Assert.All( keys.SelectMany( Entries ).Concat( nullEntries ), entry =>
			{
				Assert.Equal( new[] { "AV80EvFeedback" }, Program.Names( entry["iparms"] ) );
				Assert.Equal( new[] { "AV80EvFeedback" }, Program.Names( entry["oparms"] ) );
			} );
		}
	}
}
