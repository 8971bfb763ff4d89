/*
 * Drives one panel's events by moving a detail entity between a view object and a model object.
 * OnInit lets the view read the request first, then copies its database name, event args, status
 * and logon ID onward. Process opens a writeable stream context and hands it to the model. It
 * rolls back and records any error, then always closes the context. Default, Update, AddNew and
 * Delete commit only when the model returns no exceptions. Every handler passes the returned
 * exceptions to the view.
 */
using System;
using System.Web;
using System.Web.UI;


using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;

namespace Ixlelin.UserPanel
{
	public class UID08025BUI:BaseAction	
	{
		private const string ZFILE_NAME = "UID08025BC";
		private const string IXLELIN_EDITION = "MIN";
		/// <summary>
		/// Shared by OnRetrieve and OnUserDef, which both set UDEF_CODE. OnRetrieve also fills Data
		/// with the lookup text and column names the model receives.
		/// </summary>
		private XEventArgs _XEventArgs = new XEventArgs();
		
		private UID08025BM _UID08025BM = new UID08025BM();

		private WebLookup objWebLookup = new WebLookup();
		private WebOption objWebOption = new WebOption();
		
		WebCellsPanel oWebWxfPanel = new WebCellsPanel();

		private ZZCaptions _Captions = new ZZCaptions();
		
		private UID08025BV _UID08025BV = new UID08025BV();

		public UID08025BUI()	
		{			
		}							
				
		/// <summary>
		/// The branch on cDefined_Code only prepares lookup arguments or keys, and every code then
		/// reaches the same model retrieval. Panel entries under "UID08025B" keep the lookup text
		/// and column so that a later ACTIVETAB call can restore them.
		/// </summary>
		public override void OnRetrieve(string cDefined_Code)
		{			
			this._XEventArgs.UDEF_CODE = cDefined_Code;	
				
			UID08025BE xent = this._UID08025BV.Entity;

			if(cDefined_Code == "LOOKUP")
			{		
				if (_UID08025BV.ZZWebOption != "")
				{
						if(this._UID08025BV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
						{
							this._XEventArgs.Data["LOOKUP_DATA"]		= this._UID08025BV.ZZLookup;
							this._XEventArgs.Data["LOOKUP_COLUMN_NAME"] = this._UID08025BV.ZZWebOption;							
							
							
							_UID08025BV.ZZPanels["UID08025B","lookup"] = _UID08025BV.ZZLookup;
							
							_UID08025BV.ZZPanels["UID08025B","column"] = _UID08025BV.ZZWebOption;
							
						}	
						else
						{		
							// The list starts with a separator; after two appends it reads
							// ";TMRDTLM.TM_NO;TMRDTLM.TM_DT". It covers the string-typed TMRDTLM
							// properties of UID08025BE, so SERIAL_NO and TRANS_QTY are not in it.
							string cWxfColumn = "";
							cWxfColumn = cWxfColumn + ";"+"TMRDTLM.TM_NO";
							cWxfColumn = cWxfColumn + ";"+"TMRDTLM.TM_DT";
							cWxfColumn = cWxfColumn + ";"+"TMRDTLM.ITEM_NO";
							cWxfColumn = cWxfColumn + ";"+"TMRDTLM.UOM_CODE";
							cWxfColumn = cWxfColumn + ";"+"TMRDTLM.TRANS_UDFX1";
							cWxfColumn = cWxfColumn + ";"+"TMRDTLM.TRANS_UDFN1";
							cWxfColumn = cWxfColumn + ";"+"TMRDTLM.TRANS_UDFX3";
							cWxfColumn = cWxfColumn + ";"+"TMRDTLM.TRANS_UDFX4";
							cWxfColumn = cWxfColumn + ";"+"TMRDTLM.REFX_NO";
							cWxfColumn = cWxfColumn + ";"+"TMRDTLM.TRANS_RMK";
							this._XEventArgs.Data["LOOKUP_DATA"]		= this._UID08025BV.ZZLookup;
							this._XEventArgs.Data["LOOKUP_COLUMN_NAME"] = cWxfColumn;
							
							_UID08025BV.ZZPanels["UID08025B","lookup"] = _UID08025BV.ZZLookup;
							// The panel stores the option name rather than the built list, so the
							// list is rebuilt on each any-column lookup.
							this._UID08025BV.ZZPanels["UID08025B","column"]	= "ZZLOOKUP_ANY_COLUMN";
						}		
				}
				else
				{
					this._XEventArgs.Data["LOOKUP_DATA"]		= this._UID08025BV.ZZLookup;
					// With no option chosen, lookups search TM_DT, and the panel still records the
					// empty option.
					this._XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "TM_DT";							
					
					this._UID08025BV.ZZPanels["UID08025B","lookup"] = _UID08025BV.ZZLookup;
					
					this._UID08025BV.ZZPanels["UID08025B","column"]	= _UID08025BV.ZZWebOption;
				}
			}
			else if(cDefined_Code == "PICKUP")
			{
				// Splits the event options into pairs on '|' and '=' with Base64 decoding, then
				// takes only the "TM_DT" entry.
				Spliter oSpliter = new Spliter(_UID08025BV.ZZEventOpts);
				oSpliter.Separator = '|';
				oSpliter.Separatorb = '=';
				oSpliter.DecodeBase64 = true;
				oSpliter.Split();

				xent.TM_DT = oSpliter["TM_DT"];
			}
			else if(cDefined_Code == "ACTIVETAB")
			{
				// Restores what an earlier LOOKUP saved under the same keys; "stage" is read here
				// but never written in this class.
				_UID08025BV.ZZLookup			= _UID08025BV.ZZPanels["UID08025B","lookup"]; 
				_UID08025BV.ZZWebOption			= _UID08025BV.ZZPanels["UID08025B","column"]; 
				_UID08025BV.ZZEventStage		= _UID08025BV.ZZPanels["UID08025B","stage"];
				
				// 這一條一定要增加		
				this.oWebWxfPanel.VIEW_STATUS = this._UID08025BV.ZZPanels.getVContexts("UID08025B", "view_status");
				
				xent.TM_NO = _UID08025BV.ZZPanels["UID08025A","XTM_NO"];

			}

			
			// 抓取主要訊息
			xent.TM_NO = _UID08025BV.ZZPanels["UID08025A","XTM_NO"];
			
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 ");
			// By now TM_NO has come from the UID08025A panel's XTM_NO whatever the code, so
			// retrieval always runs under that number.
			UID08025BE xtmp =_UID08025BM.Retrieves(this._XEventArgs, xent);
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 "+xtmp.DATA_STATUS_CODE);
			foreach(LogisticException lex in xtmp.Exceptions)
			{
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions "+lex.Name+" - "+lex.Logistic+" - "+lex.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count "+xtmp.Exceptions.Count);

			ZZTrace.Debug(ZFILE_NAME, xtmp.TM_DT);

			// Both branches act alike: the view's entity and status codes change only for a
			// "Verified" result. The exceptions are passed on either way, so a failed lookup still
			// shows its errors.
			if (cDefined_Code =="LOOKUP")
			{											
				if(xtmp.DATA_STATUS_CODE == "Verified")
				{							
					this._UID08025BV.Entity			= xtmp;
					this._UID08025BV.ZZVIEW_STATUS_CODE= this._UID08025BV.ZZEventStatus;					
					this._UID08025BV.ZZVIEW_STAGEU_CODE= this._UID08025BV.ZZEventStage;
				}
			}
			else 
			{
				if(xtmp.DATA_STATUS_CODE == "Verified")
				{							
					this._UID08025BV.Entity			= xtmp;
					this._UID08025BV.ZZVIEW_STATUS_CODE= this._UID08025BV.ZZEventStatus;					
					this._UID08025BV.ZZVIEW_STAGEU_CODE= this._UID08025BV.ZZEventStage;
				}
			}		
			this._UID08025BV.Exceptions 	= xtmp.Exceptions;			
		}
		public override void OnDefault()
		{
			UID08025BE xtmp = this._UID08025BM.Default(this._UID08025BV.Entity);
			if (xtmp.Exceptions.Count == 0)
			{
				// The commit comes before the view takes the returned entity. When there are
				// exceptions nothing is committed, and the view keeps the entity the user entered.
				Trans.Commit();				
				this._UID08025BV.Entity			= xtmp;
				this._UID08025BV.ZZVIEW_STATUS_CODE= this._UID08025BV.ZZEventStatus;
				this._UID08025BV.ZZVIEW_STAGEU_CODE= this._UID08025BV.ZZEventStage;
			}
			this._UID08025BV.Exceptions	= xtmp.Exceptions;			
		}

		public override void OnUpdate()
		{
			UID08025BE xtmp = this._UID08025BM.Update(this._UID08025BV.Entity);			
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 "+xtmp.DATA_STATUS_CODE);
			foreach(LogisticException lex in xtmp.Exceptions)
			{
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions "+lex.Name+" - "+lex.Logistic+" - "+lex.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count "+xtmp.Exceptions.Count);			
			if (xtmp.Exceptions.Count == 0)
			{
				Trans.Commit();				
				this._UID08025BV.Entity			= xtmp;
				this._UID08025BV.ZZVIEW_STATUS_CODE= this._UID08025BV.ZZEventStatus;
				this._UID08025BV.ZZVIEW_STAGEU_CODE= this._UID08025BV.ZZEventStage;
			}
			this._UID08025BV.Exceptions	= xtmp.Exceptions;
		}

		public override void OnAddNew()
		{
			UID08025BE xtmp = this._UID08025BM.AddNew(this._UID08025BV.Entity);
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 "+xtmp.DATA_STATUS_CODE);
			foreach(LogisticException lex in xtmp.Exceptions)
			{
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions "+lex.Name+" - "+lex.Logistic+" - "+lex.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count "+xtmp.Exceptions.Count);
			if (xtmp.Exceptions.Count == 0)
			{
				Trans.Commit();				
				this._UID08025BV.Entity			= xtmp;
				this._UID08025BV.ZZVIEW_STATUS_CODE= this._UID08025BV.ZZEventStatus;
				this._UID08025BV.ZZVIEW_STAGEU_CODE= this._UID08025BV.ZZEventStage;
			}
			this._UID08025BV.Exceptions	= xtmp.Exceptions;
		}

		public override void OnDelete()
		{
			UID08025BE xtmp = this._UID08025BM.Delete(this._UID08025BV.Entity);
			if (xtmp.Exceptions.Count == 0)
			{
				Trans.Commit();				
				// "NEXT" matches no branch in OnRetrieve, so it simply retrieves under the
				// UID08025A number and sets the view's exceptions. The assignment below then
				// replaces those with the delete's empty list.
				this.OnRetrieve("NEXT");	
				this._UID08025BV.ZZVIEW_STATUS_CODE= this._UID08025BV.ZZEventStatus;
				this._UID08025BV.ZZVIEW_STAGEU_CODE= this._UID08025BV.ZZEventStage;
			}
			this._UID08025BV.Exceptions	= xtmp.Exceptions;
		}
		/// <summary>
		/// Sends the action, the code, the current view status and the fixed sender "UID08025B" to
		/// the model. No Commit is called here, but success still replaces the view's entity.
		/// </summary>
		public override void OnUserDef(string cAction_Code,string cDefined_Code)
		{				
			this._XEventArgs.UDEF_CODE		= cDefined_Code;
			this._XEventArgs.Events			= cAction_Code;
			this._XEventArgs.STATUS_CODE	= this._UID08025BV.ZZVIEW_STATUS_CODE;
			this._XEventArgs.Sender			= "UID08025B";

			UID08025BE xtmp = this._UID08025BM.UserDefine(this._XEventArgs, this._UID08025BV.Entity);
			
			if (xtmp.Exceptions.Count == 0)
			{					
				this._UID08025BV.Entity			= xtmp;
				this._UID08025BV.ZZVIEW_STATUS_CODE= this._UID08025BV.ZZEventStatus;
				this._UID08025BV.ZZVIEW_STAGEU_CODE= this._UID08025BV.ZZEventStage;
				ZZTrace.Debug(ZFILE_NAME, cAction_Code+","+cDefined_Code);
			}
			this._UID08025BV.Exceptions	= xtmp.Exceptions;
		}
		public override void Process()
		{		
			try
			{
				// The context is made writeable and given to the model, together with the view's
				// live block, before Initialize and base.Process run.
				Trans = new StreamContext(this.DbName);
				Trans.Writeable = true;
				this._UID08025BM.Trans = this.Trans;
				this._UID08025BM.ZZLiveBlock = _UID08025BV.ZZLiveBlock;				
				this._UID08025BM.Initialize();
				base.Process();
				
				ZZTrace.Debug(ZFILE_NAME, "Process");
			}
			catch(LogisticException lex)
			{
				// Both a LogisticException and any other exception reach the view. Neither is
				// rethrown, so the page still renders and shows the error.
				this._UID08025BV.Exceptions.Add(lex);
				ZZTrace.Error(ZFILE_NAME, lex);
				// A rollback failure is only logged, so it cannot replace the original error on
				// the view.
				try{Trans.RollBack();}catch(Exception ex){ZZTrace.Error(ZFILE_NAME, ex);}
			}
			catch(Exception ex)
			{
				ZZTrace.Error(ZFILE_NAME, ex);
				// Other exceptions are wrapped as a LogisticException carrying the message and the
				// type name, so the view holds a single list type.
				this._UID08025BV.Exceptions.Add(new LogisticException(base.ZZEventArgs, ex.Message, ex.GetType().Name));
				try{Trans.RollBack();}catch(Exception){}
			}
			finally
			{	
				Trans.Close();
				ZZTrace.Debug(ZFILE_NAME, "Finally");
			}
		}
		public override void OnInit(HttpContext objHttpContext)
		{	
			// The view reads the request first, because the values copied next are taken from it;
			// setValue runs last.
			_UID08025BV.OnInit(objHttpContext);

			base.DbName   		=  _UID08025BV.DbName;
			base.ZZEventArgs  	=  _UID08025BV.ZZEventArgs;
			base.ZZVIEW_STATUS_CODE = _UID08025BV.ZZVIEW_STATUS_CODE;
			_UID08025BM.ZZLOGON_ID	= _UID08025BV.ZZLOGON_ID;			

			this._UID08025BV.setValue();
		}
        public override void Render(HtmlTextWriter objTextWriter)
        {	
				_UID08025BV.getValue();
            _UID08025BV.Render(objTextWriter);
		}
	}
}
