using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;

using Dot.StreamObject;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// Model of this panel on table TMRDTLM, whose lines are keyed by TM_NO with TM_DT. Each call
	/// returns an entity whose Exceptions carry the rules it broke. DATA_STATUS_CODE reads
	/// "Verified" only on a line that stands in the table as returned.
	/// </summary>
	public class UID08025BM
	{
		private const string ZFILE_NAME = "UID08025BM";

		/// <summary>
		/// The properties mapped to TMRDTLM. Only these names reach SQL as columns.
		/// </summary>
		private PropertyInfo[] _Columns;

		private StreamContext _Trans;
		public StreamContext Trans
		{
			set{ this._Trans = value;}
			get{ return this._Trans;}
		}

		private string _ZZLiveBlock = "";
		public string ZZLiveBlock
		{
			set{ this._ZZLiveBlock = value;}
			get{ return this._ZZLiveBlock;}
		}

		private string _ZZLOGON_ID = "";
		public string ZZLOGON_ID
		{
			set{ this._ZZLOGON_ID = value;}
			get{ return this._ZZLOGON_ID;}
		}

		public void Initialize()
		{
			this._Columns = new UID08025BE().Mapped("TMRDTLM");
		}

		/// <summary>
		/// Among the lines of xent.TM_NO: LOOKUP, the first in TM_DT order whose LOOKUP_COLUMN_NAME
		/// (one column, or a ';' list of which any may match) begins with LOOKUP_DATA; NEXT, the
		/// first after xent.TM_DT; any other code, the line with xent.TM_DT.
		/// </summary>
		public UID08025BE Retrieves(XEventArgs args, UID08025BE xent)
		{
			UID08025BE xtmp = new UID08025BE();
			DataTable dt;
			if (args.UDEF_CODE == "LOOKUP")
			{
				string cWhere = "";
				foreach (string cColumn in args.Data["LOOKUP_COLUMN_NAME"].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
				{
					string cName = cColumn.StartsWith("TMRDTLM.") ? cColumn.Substring(8) : cColumn;
					if (!Array.Exists(this._Columns, p => p.Name == cName))
					{
						this.Broken(xtmp, "LOOKUP_COLUMN_NAME", "Not a column of TMRDTLM", cColumn);
						return xtmp;
					}
					cWhere = cWhere + (cWhere == "" ? "" : " OR ") + "substr(" + cName + ",1,length(@p1))=@p1";
				}
				dt = this.Line("(" + cWhere + ")", xent.TM_NO, args.Data["LOOKUP_DATA"]);
			}
			else if (args.UDEF_CODE == "NEXT")
			{
				dt = this.Line("TM_DT>@p1", xent.TM_NO, xent.TM_DT);
			}
			else
			{
				dt = this.Line("TM_DT=@p1", xent.TM_NO, xent.TM_DT);
			}

			if (dt.Rows.Count == 0)
			{
				this.Broken(xtmp, args.UDEF_CODE, "No line answers", xent.TM_NO + "/" + xent.TM_DT);
				return xtmp;
			}
			foreach (PropertyInfo p in this._Columns)
			{
				p.SetValue(xtmp, Convert.ChangeType(dt.Rows[0][p.Name], p.PropertyType, CultureInfo.InvariantCulture), null);
			}
			xtmp.DATA_STATUS_CODE = "Verified";
			return xtmp;
		}

		/// <summary>
		/// A new line of xent's header with the next free SERIAL_NO. Nothing is written.
		/// </summary>
		public UID08025BE Default(UID08025BE xent)
		{
			UID08025BE xtmp = new UID08025BE();
			xtmp.TM_NO = xent.TM_NO;
			xtmp.SERIAL_NO = Convert.ToInt32(this._Trans.Query("SELECT IFNULL(MAX(SERIAL_NO),0)+1 FROM TMRDTLM WHERE TM_NO=@p0", xent.TM_NO).Rows[0][0]);
			return xtmp;
		}

		public UID08025BE AddNew(UID08025BE xent)
		{
			if (this.Check(xent, true).Exceptions.Count == 0)
			{
				this._Trans.Execute("INSERT INTO TMRDTLM (" + this.Names("{0}") + ") VALUES (" + this.Names("@p{1}") + ")", this.Values(xent));
				xent.DATA_STATUS_CODE = "Verified";
			}
			return xent;
		}

		public UID08025BE Update(UID08025BE xent)
		{
			if (this.Check(xent, false).Exceptions.Count == 0)
			{
				int n = this._Columns.Length;
				this._Trans.Execute("UPDATE TMRDTLM SET " + this.Names("{0}=@p{1}") + " WHERE TM_NO=@p" + n + " AND TM_DT=@p" + (n + 1), this.Values(xent, xent.TM_NO, xent.TM_DT));
				xent.DATA_STATUS_CODE = "Verified";
			}
			return xent;
		}

		public UID08025BE Delete(UID08025BE xent)
		{
			if (this.Check(xent, false).Exceptions.Count == 0)
			{
				this._Trans.Execute("DELETE FROM TMRDTLM WHERE TM_NO=@p0 AND TM_DT=@p1", xent.TM_NO, xent.TM_DT);
			}
			xent.DATA_STATUS_CODE = "Unproven";
			return xent;
		}

		/// <summary>
		/// The panel's check (CHECK): the rules that saving would apply, those of AddNew for a line
		/// that is not "Verified", else those of Update. Nothing is written.
		/// </summary>
		public UID08025BE UserDefine(XEventArgs args, UID08025BE xent)
		{
			ZZTrace.Debug(ZFILE_NAME, args.Events + ":" + args.UDEF_CODE + " " + xent.DATA_STATUS_CODE);
			return this.Check(xent, xent.DATA_STATUS_CODE != "Verified");
		}

		private UID08025BE Check(UID08025BE xent, bool bNew)
		{
			string cKey = xent.TM_NO + "/" + xent.TM_DT;
			if (xent.TM_NO == "")
			{
				this.Broken(xent, "TM_NO", "TM_NO must be filled", cKey);
			}
			if (xent.TM_DT == "")
			{
				this.Broken(xent, "TM_DT", "TM_DT must be filled", cKey);
			}
			bool bFound = this.Line("TM_DT=@p1", xent.TM_NO, xent.TM_DT).Rows.Count > 0;
			if (bNew && bFound)
			{
				this.Broken(xent, "KEY", "A line with this key exists already", cKey);
			}
			if (!bNew && !bFound)
			{
				this.Broken(xent, "KEY", "No line has this key", cKey);
			}
			return xent;
		}

		private DataTable Line(string cWhere, string cTM_NO, string cValue)
		{
			return this._Trans.Query("SELECT * FROM TMRDTLM WHERE TM_NO=@p0 AND " + cWhere + " ORDER BY TM_DT LIMIT 1", cTM_NO, cValue);
		}

		/// <summary>
		/// The mapped columns joined by ',', each written by cFormat with {0} its name and {1} its index.
		/// </summary>
		private string Names(string cFormat)
		{
			return string.Join(",", this._Columns.Select((p, i) => string.Format(cFormat, p.Name, i)));
		}

		private object[] Values(UID08025BE xent, params object[] extra)
		{
			return this._Columns.Select(p => p.GetValue(xent, null)).Concat(extra).ToArray();
		}

		private void Broken(UID08025BE xent, string cName, string cLogistic, string cRefx)
		{
			xent.Exceptions.Add(new LogisticException(cName, cLogistic, cRefx));
		}
	}
}
