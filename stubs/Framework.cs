// Stand-in for the Ixlelin framework, the maker's, which can't be had: only the members that this
// panel calls. BaseAction is the ASP.NET handler that runs a page action.
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework.Util
{
	public class Wxf { }

	public class LogisticException : Exception
	{
		public string Name { set; get; }
		public string Logistic { set; get; }
		public string Refx { set; get; }

		public LogisticException(string cName, string cLogistic, string cRefx) : base(cLogistic)
		{
			Name = cName; Logistic = cLogistic; Refx = cRefx;
		}
	}

	public static class ZZGeneral
	{
		public static string Base64Encoder(string cText)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(cText));
		}
	}

	public static class ZZTrace
	{
		public static void Debug(string cFile, string cText)
		{
			System.Diagnostics.Trace.WriteLine(cFile + ": " + cText);
		}

		public static void Error(string cFile, Exception ex)
		{
			Console.Error.WriteLine(cFile + ": " + ex);
		}
	}

	/// <summary>
	/// Splits a text into pairs: pieces on Separator, each piece (Base64-decoded as a whole when
	/// DecodeBase64, as PK_DATA encodes "KEY=VALUE") into key and value at its first Separatorb.
	/// </summary>
	public class Spliter
	{
		private string _Text;
		private Dictionary<string, string> _Pairs = new Dictionary<string, string>();
		public char Separator { set; get; }
		public char Separatorb { set; get; }
		public bool DecodeBase64 { set; get; }

		public Spliter(string cText)
		{
			_Text = cText ?? "";
		}

		public void Split()
		{
			foreach (string piece in _Text.Split(new char[] { Separator }, StringSplitOptions.RemoveEmptyEntries))
			{
				string pair = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(piece)) : piece;
				int at = pair.IndexOf(Separatorb);
				if (at >= 0) _Pairs[pair.Substring(0, at)] = pair.Substring(at + 1);
			}
		}

		/// <summary>The value of a key, empty where the text has none.</summary>
		public string this[string cKey]
		{
			get { string v; return _Pairs.TryGetValue(cKey, out v) ? v : ""; }
		}
	}
}

namespace Ixlelin.Framework.Business
{
	public class XEventArgs
	{
		public string UDEF_CODE { set; get; }
		public string Events { set; get; }
		public string STATUS_CODE { set; get; }
		public string Sender { set; get; }
		public Dictionary<string, string> Data = new Dictionary<string, string>();
	}
}

namespace Ixlelin.Framework.UI
{
	public class WebLookup { }
	public class WebOption { }
	public class ZZCaptions { }

	public class WebCellsPanel
	{
		public string VIEW_STATUS { set; get; }
	}

	/// <summary>The state that the panels share: values under "PANEL.KEY", empty where none is stored.</summary>
	public class ZZPanels : Dictionary<string, string>
	{
		public string this[string cPanel, string cKey]
		{
			set { this[cPanel + "." + cKey] = value ?? ""; }
			get { return getVContexts(cPanel, cKey); }
		}

		public string getVContexts(string cPanel, string cKey)
		{
			string v;
			return TryGetValue(cPanel + "." + cKey, out v) ? v : "";
		}
	}
}

namespace Ixlelin.Framework
{
	/// <summary>
	/// The page action's base and the handler that ASP.NET calls: OnInit, Process, then Render over
	/// the response. Process dispatches ZZEventArgs, "ACTION" or "ACTION:CODE".
	/// </summary>
	public class BaseAction : IHttpHandler
	{
		public StreamContext Trans;
		public string DbName = "";
		public string ZZEventArgs = "";
		public string ZZVIEW_STATUS_CODE = "";

		public bool IsReusable { get { return false; } }

		public void ProcessRequest(HttpContext context)
		{
			OnInit(context);
			Process();
			HtmlTextWriter w = new HtmlTextWriter(context.Response.Output);
			Render(w);
			w.Flush();
		}

		public virtual void Process()
		{
			string[] ev = (ZZEventArgs ?? "").Split(new char[] { ':' }, 2);
			string code = ev.Length > 1 ? ev[1] : "";
			switch (ev[0])
			{
				case "": break;
				case "RETRIEVE": OnRetrieve(code); break;
				case "DEFAULT": OnDefault(); break;
				case "ADDNEW": OnAddNew(); break;
				case "UPDATE": OnUpdate(); break;
				case "DELETE": OnDelete(); break;
				default: OnUserDef(ev[0], code); break;
			}
		}

		public virtual void OnRetrieve(string cDefined_Code) { }
		public virtual void OnDefault() { }
		public virtual void OnAddNew() { }
		public virtual void OnUpdate() { }
		public virtual void OnDelete() { }
		public virtual void OnUserDef(string cAction_Code, string cDefined_Code) { }
		public virtual void OnInit(HttpContext objHttpContext) { }
		public virtual void Render(HtmlTextWriter objTextWriter) { }
	}
}
