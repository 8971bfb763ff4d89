/*
 * Carries one request of the panel through its view. OnInit reads the event fields, the logon
 * name, the configured database name and every dotted field into ZZPanels. setValue then fills
 * Entity from the fields named after its TMRDTLM properties, and getValue stores the view status
 * and stage under the panel's own keys. Render writes everything back as one form: errors, the
 * editable mapped columns, the read-only VARIABLE properties, the lookup box and its column list,
 * and a button per event. Hidden fields carry the status codes and all of ZZPanels into the next
 * post, where OnInit and setValue read them again.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Globalization;
using System.Reflection;
using System.Web;
using System.Web.UI;

using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// View of this panel: reads the request into the event fields, the entity and the panels'
	/// state, and renders the form that posts them back.
	/// </summary>
	public class UID08025BV
	{
		private HttpRequest _Request;

		/// <summary>
		/// setValue overwrites every TMRDTLM property of this entity from the request, and Render
		/// shows whatever entity is set here when it runs.
		/// </summary>
		private UID08025BE _Entity = new UID08025BE();
		public UID08025BE Entity
		{
			set{ this._Entity = value;}
			get{ return this._Entity;}
		}

		/// <summary>
		/// Render writes each of these as one error paragraph above the fields; a new view starts
		/// with none.
		/// </summary>
		private List<LogisticException> _Exceptions = new List<LogisticException>();
		public List<LogisticException> Exceptions
		{
			set{ this._Exceptions = value;}
			get{ return this._Exceptions;}
		}

		/// <summary>
		/// The state that the panels share, from and to the fields named "PANEL.KEY".
		/// </summary>
		private ZZPanels _ZZPanels = new ZZPanels();
		public ZZPanels ZZPanels
		{
			set{ this._ZZPanels = value;}
			get{ return this._ZZPanels;}
		}

		private string _DbName = "";
		public string DbName
		{
			set{ this._DbName = value;}
			get{ return this._DbName;}
		}

		private string _ZZLOGON_ID = "";
		public string ZZLOGON_ID
		{
			set{ this._ZZLOGON_ID = value;}
			get{ return this._ZZLOGON_ID;}
		}

		private string _ZZEventArgs = "";
		public string ZZEventArgs
		{
			set{ this._ZZEventArgs = value;}
			get{ return this._ZZEventArgs;}
		}

		private string _ZZLiveBlock = "";
		public string ZZLiveBlock
		{
			set{ this._ZZLiveBlock = value;}
			get{ return this._ZZLiveBlock;}
		}

		private string _ZZLookup = "";
		public string ZZLookup
		{
			set{ this._ZZLookup = value;}
			get{ return this._ZZLookup;}
		}

		private string _ZZWebOption = "";
		public string ZZWebOption
		{
			set{ this._ZZWebOption = value;}
			get{ return this._ZZWebOption;}
		}

		private string _ZZEventOpts = "";
		public string ZZEventOpts
		{
			set{ this._ZZEventOpts = value;}
			get{ return this._ZZEventOpts;}
		}

		private string _ZZEventStatus = "";
		public string ZZEventStatus
		{
			set{ this._ZZEventStatus = value;}
			get{ return this._ZZEventStatus;}
		}

		private string _ZZEventStage = "";
		public string ZZEventStage
		{
			set{ this._ZZEventStage = value;}
			get{ return this._ZZEventStage;}
		}

		private string _ZZVIEW_STATUS_CODE = "";
		public string ZZVIEW_STATUS_CODE
		{
			set{ this._ZZVIEW_STATUS_CODE = value;}
			get{ return this._ZZVIEW_STATUS_CODE;}
		}

		private string _ZZVIEW_STAGEU_CODE = "";
		public string ZZVIEW_STAGEU_CODE
		{
			set{ this._ZZVIEW_STAGEU_CODE = value;}
			get{ return this._ZZVIEW_STAGEU_CODE;}
		}

		public void OnInit(HttpContext objHttpContext)
		{
			this._Request = objHttpContext.Request;
			this._ZZEventArgs = this.Field("ZZEventArgs");
			this._ZZLookup = this.Field("ZZLookup");
			this._ZZWebOption = this.Field("ZZWebOption");
			this._ZZEventOpts = this.Field("ZZEventOpts");
			this._ZZEventStatus = this.Field("ZZEventStatus");
			this._ZZEventStage = this.Field("ZZEventStage");
			this._ZZVIEW_STATUS_CODE = this.Field("ZZVIEW_STATUS_CODE");
			this._ZZVIEW_STAGEU_CODE = this.Field("ZZVIEW_STAGEU_CODE");
			this._ZZLiveBlock = this.Field("ZZLiveBlock");
			// With no ZZEventStatus posted, the action part of ZZEventArgs takes its place:
			// "RETRIEVE:LOOKUP" gives "RETRIEVE", "CHECK" gives "CHECK", and an empty ZZEventArgs
			// leaves it empty.
			if (this._ZZEventStatus == "")
			{
				this._ZZEventStatus = this._ZZEventArgs.Split(':')[0];
			}
			this._DbName = ConfigurationManager.AppSettings["DbName"];
			this._ZZLOGON_ID = objHttpContext.User == null ? "" : objHttpContext.User.Identity.Name;
			// The query string is read before the form, so where both carry the same dotted key
			// the posted value wins. IndexOf('.') > 0 keeps "UID08025B.lookup" but skips "ITEM_NO"
			// and ".x", so plain entity fields never enter ZZPanels.
			foreach (NameValueCollection c in new NameValueCollection[] { this._Request.QueryString, this._Request.Form })
			{
				foreach (string cKey in c)
				{
					if (cKey != null && cKey.IndexOf('.') > 0)
					{
						this._ZZPanels[cKey] = c[cKey];
					}
				}
			}
		}

		/// <summary>
		/// Fills Entity from the fields named after its TMRDTLM properties; an empty number reads as 0.
		/// </summary>
		public void setValue()
		{
			foreach (PropertyInfo p in this._Entity.Mapped("TMRDTLM"))
			{
				string v = this.Field(p.Name);
				// String properties take the text as posted. Other types are converted with the
				// invariant culture, so "2.5" reads as 2.5 on any server and an empty or missing
				// field becomes 0; text that is not a number makes Convert.ChangeType throw.
				p.SetValue(this._Entity, p.PropertyType == typeof(string) ? v : Convert.ChangeType(v == "" ? "0" : v, p.PropertyType, CultureInfo.InvariantCulture), null);
			}
			// The status is taken only when posted non-empty, so a request without it keeps the
			// status the entity already had.
			string cStatus = this.Field("DATA_STATUS_CODE");
			if (cStatus != "")
			{
				this._Entity.DATA_STATUS_CODE = cStatus;
			}
		}

		public void getValue()
		{
			// These land in ZZPanels as "UID08025B.view_status" and "UID08025B.stage", which
			// Render writes out as hidden fields; unless this runs before Render, the page repeats
			// whatever values were posted in.
			this._ZZPanels["UID08025B", "view_status"] = this._ZZVIEW_STATUS_CODE;
			this._ZZPanels["UID08025B", "stage"] = this._ZZVIEW_STAGEU_CODE;
		}

		public void Render(HtmlTextWriter objTextWriter)
		{
			PropertyInfo[] aColumns = this._Entity.Mapped("TMRDTLM");
			objTextWriter.Write("<!DOCTYPE html>\n<html><head><title>UID08025B</title></head><body>\n<form method=\"post\" action=\"UID08025B.aspx\">\n");
			foreach (LogisticException lex in this._Exceptions)
			{
				objTextWriter.Write("<p class=\"error\">{0}: {1} ({2})</p>\n", this.Encode(lex.Name), this.Encode(lex.Logistic), this.Encode(lex.Refx));
			}
			foreach (PropertyInfo p in aColumns)
			{
				// Each input is named after its property, which is the name setValue reads on the
				// next post.
				objTextWriter.Write("<label>{0} <input name=\"{0}\" value=\"{1}\"></label><br>\n", p.Name, this.Encode(p.GetValue(this._Entity, null)));
			}
			foreach (PropertyInfo p in this._Entity.Mapped("VARIABLE"))
			{
				// These inputs have no name, so they are shown but never posted back.
				objTextWriter.Write("<label>{0} <input value=\"{1}\" readonly></label><br>\n", p.Name, this.Encode(p.GetValue(this._Entity, null)));
			}
			objTextWriter.Write("<label>Lookup <input name=\"ZZLookup\" value=\"{0}\"></label>\n<select name=\"ZZWebOption\">", this.Encode(this._ZZLookup));
			// The first option has an empty value and is labelled TM_DT. Each column option
			// carries the "TMRDTLM." prefix, which the model strips before it checks the name
			// against its mapped columns. The option equal to ZZWebOption is marked selected.
			this.Option(objTextWriter, "", "TM_DT");
			foreach (PropertyInfo p in aColumns)
			{
				this.Option(objTextWriter, "TMRDTLM." + p.Name, p.Name);
			}
			this.Option(objTextWriter, "ZZLOOKUP_ANY_COLUMN", "any column");
			objTextWriter.Write("</select><br>\n<button name=\"ZZEventArgs\" value=\"RETRIEVE:LOOKUP\">Lookup</button> <button name=\"ZZEventArgs\" value=\"DEFAULT\">Default</button> <button name=\"ZZEventArgs\" value=\"ADDNEW\">Add</button> <button name=\"ZZEventArgs\" value=\"UPDATE\">Update</button> <button name=\"ZZEventArgs\" value=\"DELETE\">Delete</button> <button name=\"ZZEventArgs\" value=\"CHECK\">Check</button>\n");
			// DATA_STATUS_CODE travels to the next post, where setValue restores it; the model's
			// UserDefine reads it to choose between the rules for a new line and for an existing
			// one.
			this.Hidden(objTextWriter, "DATA_STATUS_CODE", this._Entity.DATA_STATUS_CODE);
			this.Hidden(objTextWriter, "ZZVIEW_STATUS_CODE", this._ZZVIEW_STATUS_CODE);
			this.Hidden(objTextWriter, "ZZVIEW_STAGEU_CODE", this._ZZVIEW_STAGEU_CODE);
			this.Hidden(objTextWriter, "ZZEventStage", this._ZZEventStage);
			// ZZPanels goes out last, with both name and value encoded, so every shared key
			// survives the round trip.
			foreach (KeyValuePair<string, string> kv in this._ZZPanels)
			{
				this.Hidden(objTextWriter, kv.Key, kv.Value);
			}
			objTextWriter.Write("</form></body></html>\n");
		}

		/// <summary>
		/// A field of the posted form, else of the query string; empty where neither has it.
		/// </summary>
		private string Field(string cName)
		{
			// A field in the posted body overrides one of the same name in the URL.
			return this._Request.Form[cName] ?? this._Request.QueryString[cName] ?? "";
		}

		private string Encode(object oValue)
		{
			return HttpUtility.HtmlEncode(Convert.ToString(oValue, CultureInfo.InvariantCulture));
		}

		private void Option(HtmlTextWriter objTextWriter, string cValue, string cLabel)
		{
			objTextWriter.Write("<option value=\"{0}\"{1}>{2}</option>", this.Encode(cValue), cValue == this._ZZWebOption ? " selected" : "", cLabel);
		}

		private void Hidden(HtmlTextWriter objTextWriter, string cName, string cValue)
		{
			objTextWriter.Write("<input type=\"hidden\" name=\"{0}\" value=\"{1}\">\n", this.Encode(cName), this.Encode(cValue));
		}
	}
}
