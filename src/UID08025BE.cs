/*
 * Holds one detail row as typed properties with non-null defaults, plus view-state fields that the
 * action and the model pass back and forth. A model call returns its result in this type. The
 * Exceptions list is created empty with each entity, and an empty list is what lets the action
 * commit. DATA_STATUS_CODE decides whether a retrieved row replaces the one on screen. PK_DATA
 * packs TM_DT into an encoded key string.
 */
using System;

using Dot.StreamObject; 
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// Detail-line entity. Properties mapped to TMRDTLM name that table's columns. The others carry
	/// the mapping name "VARIABLE".
	/// </summary>
	public	class UID08025BE:EntityObject		
	{				
		/// <summary>
		/// String fields start as "" rather than null, so a new entity can be read and concatenated
		/// before any value is set, as PK_DATA does with TM_DT.
		/// </summary>
		private		string		_TM_NO = "";
		[AttributeMapping(TableName="TMRDTLM", ColumnName="TM_NO")]
		public		string		TM_NO
		{
			set
			{
				_TM_NO = value;
			}
			get
			{
				return _TM_NO;
			}
		}
		private		string		_TM_DT = "";
		[AttributeMapping(TableName="TMRDTLM", ColumnName="TM_DT")]
		public		string		TM_DT
		{
			set
			{
				_TM_DT = value;
			}
			get
			{
				return _TM_DT;
			}
		}		
		/// <summary>
		/// This int and the decimal quantity fields start at 0, so an unset serial number or
		/// quantity reads as zero and cannot be told apart from a real zero.
		/// </summary>
		private		int			_SERIAL_NO = 0;
		[AttributeMapping(TableName="TMRDTLM", ColumnName="SERIAL_NO")]
		public		int			SERIAL_NO
		{
			set
			{
				_SERIAL_NO = value;
			}
			get
			{
				return _SERIAL_NO;
			}
		}
		private		string		_TRANS_CODE = "";
		[AttributeMapping(TableName="VARIABLE", ColumnName="TRANS_CODE")]
		public		string		TRANS_CODE
		{
			set
			{
				_TRANS_CODE = value;
			}
			get
			{
				return _TRANS_CODE;
			}
		}		
		/// <summary>
		/// There is no initializer, so TRANS_DATE holds default(DateTime), 0001-01-01 00:00, until
		/// something sets it.
		/// </summary>
		private System.DateTime  _TRANS_DATE;
		[AttributeMapping(TableName="VARIABLE", ColumnName="TRANS_DATE")]
		public System.DateTime  TRANS_DATE
		{
			set
			{
				_TRANS_DATE = value;
			}
			get
			{
				return _TRANS_DATE;
			}
		}		
		
		private		string		_ITEM_NO = "";
		[AttributeMapping(TableName="TMRDTLM", ColumnName="ITEM_NO")]
		public		string		ITEM_NO
		{
			set
			{
				_ITEM_NO = value;
			}
			get
			{
				return _ITEM_NO;
			}
		}		
		private		string		_ITEM_NAME01 = "";
		[AttributeMapping(TableName="VARIABLE", ColumnName="ITEM_NAME01")]
		public		string		ITEM_NAME01
		{
			set
			{
				_ITEM_NAME01 = value;
			}
			get
			{
				return _ITEM_NAME01;
			}
		}		
		private		string		_UOM_CODE = "";
		[AttributeMapping(TableName="TMRDTLM", ColumnName="UOM_CODE")]
		public		string		UOM_CODE
		{
			set
			{
				_UOM_CODE = value;
			}
			get
			{
				return _UOM_CODE;
			}
		}		
		private		string		_ITEM_NAME02 = "";
		[AttributeMapping(TableName="VARIABLE", ColumnName="ITEM_NAME02")]
		public		string		ITEM_NAME02
		{
			set
			{
				_ITEM_NAME02 = value;
			}
			get
			{
				return _ITEM_NAME02;
			}
		}		
		private		string		_WH_CODE = "";
		[AttributeMapping(TableName="VARIABLE", ColumnName="WH_CODE")]
		public		string		WH_CODE
		{
			set
			{
				_WH_CODE = value;
			}
			get
			{
				return _WH_CODE;
			}
		}		
		private		string		_TRANS_UDFX1 = "";
		[AttributeMapping(TableName="TMRDTLM", ColumnName="TRANS_UDFX1")]
		public		string		TRANS_UDFX1
		{
			set
			{
				_TRANS_UDFX1 = value;
			}
			get
			{
				return _TRANS_UDFX1;
			}
		}		
		private		decimal		_STK_QTY = 0;
		[AttributeMapping(TableName="VARIABLE", ColumnName="STK_QTY")]
		public		decimal		STK_QTY
		{
			set
			{
				_STK_QTY = value;
			}
			get
			{
				return _STK_QTY;
			}
		}		
		private		string		_WH_REFX = "";
		[AttributeMapping(TableName="VARIABLE", ColumnName="WH_REFX")]
		public		string		WH_REFX
		{
			set
			{
				_WH_REFX = value;
			}
			get
			{
				return _WH_REFX;
			}
		}		
		private		string		_TRANS_UDFN1 = "";
		[AttributeMapping(TableName="TMRDTLM", ColumnName="TRANS_UDFN1")]
		public		string		TRANS_UDFN1
		{
			set
			{
				_TRANS_UDFN1 = value;
			}
			get
			{
				return _TRANS_UDFN1;
			}
		}		
		private		decimal		_STK_QTY_TO = 0;
		[AttributeMapping(TableName="VARIABLE", ColumnName="STK_QTY_TO")]
		public		decimal		STK_QTY_TO
		{
			set
			{
				_STK_QTY_TO = value;
			}
			get
			{
				return _STK_QTY_TO;
			}
		}		
		private		decimal		_TRANS_QTY = 0;
		[AttributeMapping(TableName="TMRDTLM", ColumnName="TRANS_QTY")]
		public		decimal		TRANS_QTY
		{
			set
			{
				_TRANS_QTY = value;
			}
			get
			{
				return _TRANS_QTY;
			}
		}		
		private		string		_TRANS_UDFX3 = "";
		[AttributeMapping(TableName="TMRDTLM", ColumnName="TRANS_UDFX3")]
		public		string		TRANS_UDFX3
		{
			set
			{
				_TRANS_UDFX3 = value;
			}
			get
			{
				return _TRANS_UDFX3;
			}
		}		
		private		string		_TRANS_UDFX4 = "";
		[AttributeMapping(TableName="TMRDTLM", ColumnName="TRANS_UDFX4")]
		public		string		TRANS_UDFX4
		{
			set
			{
				_TRANS_UDFX4 = value;
			}
			get
			{
				return _TRANS_UDFX4;
			}
		}		
		private		string		_REFX_NO = "";
		[AttributeMapping(TableName="TMRDTLM", ColumnName="REFX_NO")]
		public		string		REFX_NO
		{
			set
			{
				_REFX_NO = value;
			}
			get
			{
				return _REFX_NO;
			}
		}		
		private		string		_TRANS_RMK = "";
		[AttributeMapping(TableName="TMRDTLM", ColumnName="TRANS_RMK")]
		public		string		TRANS_RMK
		{
			set
			{
				_TRANS_RMK = value;
			}
			get
			{
				return _TRANS_RMK;
			}
		}		
		//---------------------------------
		public System.Collections.Generic.List<LogisticException> Exceptions = new System.Collections.Generic.List<LogisticException>();
			

		private string _DATA_ATVT_CODE = "";
		/// <summary>
		/// Starts as "Unproven". OnRetrieve in UID08025BUI keeps the view's current entity unless
		/// the model returns one whose status reads exactly "Verified".
		/// </summary>
		private string		_DATA_STATUS_CODE = "Unproven";
		public	string		DATA_STATUS_CODE
		{
			set{	this._DATA_STATUS_CODE = value;}
			get	{	return this._DATA_STATUS_CODE;}
		}	
		public	string		DATA_ATVT_CODE
		{
			set{ this._DATA_ATVT_CODE = value; }
			get { return this._DATA_ATVT_CODE; }
		}

		private string _ATVT_CODE = "";
		public string ATVT_CODE
		{
			set{ this._ATVT_CODE = value;}
			get{ return this._ATVT_CODE;}
		}

		private string		_P_DATA	= "";
		public  string		P_DATA
		{
			set{ _P_DATA = value;}
			get{ return _P_DATA;}	
		}
		
		/// <summary>
		/// The Wxf object is created along with the entity, so reading Wxf gives a non-null object
		/// unless a caller assigns null.
		/// </summary>
		private Wxf        _Wxf = new Wxf();
		public Wxf       Wxf
		{
			set{ this._Wxf = value;}
			get{ return this._Wxf;}
		}

		/// <summary>
		/// Built fresh on every read from TM_DT alone, not TM_NO. For example, TM_DT "A1" becomes
		/// the text "TM_DT=A1" before encoding, and an unset TM_DT gives "TM_DT=". That key=value
		/// form matches what the PICKUP branch of UID08025BUI reads back under "TM_DT", with '=' as
		/// its pair separator.
		/// </summary>
		public string PK_DATA
		{
			get
			{			
				string tmp = "TM_DT=" + TM_DT;			
				
				return  ZZGeneral.Base64Encoder(tmp);
			}	
		}	
		
		/// <summary>
		/// These six USECURITY_CODE properties and the UZADD/UZCHG properties below carry no
		/// mapping attribute and default to "".
		/// </summary>
		private		string		_USECURITY_CODE1 = "";
		public		string		USECURITY_CODE1
		{
			set
			{
				_USECURITY_CODE1 = value;
			}
			get
			{
				return _USECURITY_CODE1;
			}
		}
		private		string		_USECURITY_CODE2 = "";
		public		string		USECURITY_CODE2
		{
			set
			{
				_USECURITY_CODE2 = value;
			}
			get
			{
				return _USECURITY_CODE2;
			}
		}
		private		string		_USECURITY_CODE3 = "";
		public		string		USECURITY_CODE3
		{
			set
			{
				_USECURITY_CODE3 = value;
			}
			get
			{
				return _USECURITY_CODE3;
			}
		}
		private		string		_USECURITY_CODE4 = "";
		public		string		USECURITY_CODE4
		{
			set
			{
				_USECURITY_CODE4 = value;
			}
			get
			{
				return _USECURITY_CODE4;
			}
		}
		private		string		_USECURITY_CODE5 = "";
		public		string		USECURITY_CODE5
		{
			set
			{
				_USECURITY_CODE5 = value;
			}
			get
			{
				return _USECURITY_CODE5;
			}
		}
		private		string		_USECURITY_CODE6 = "";
		public		string		USECURITY_CODE6
		{
			set
			{
				_USECURITY_CODE6 = value;
			}
			get
			{
				return _USECURITY_CODE6;
			}
		}
		/// <summary>
		/// Starts at 50, not 0, so an entity whose right is never assigned still carries 50.
		/// </summary>
		private		int		_USECURITY_RIGHT = 50;
		public		int		USECURITY_RIGHT
		{
			set
			{
				_USECURITY_RIGHT = value;
			}
			get
			{
				return _USECURITY_RIGHT;
			}
		}
		private		string		_UZADD_DATE = "";
		public		string		UZADD_DATE
		{
			set
			{
				_UZADD_DATE = value;
			}
			get
			{
				return _UZADD_DATE;
			}
		}
		private		string		_UZADD_USER = "";
		public		string		UZADD_USER
		{
			set
			{
				_UZADD_USER = value;
			}
			get
			{
				return _UZADD_USER;
			}
		}
		private		string		_UZCHG_DATE = "";
		public		string		UZCHG_DATE
		{
			set
			{
				_UZCHG_DATE = value;
			}
			get
			{
				return _UZCHG_DATE;
			}
		}
		private		string		_UZCHG_USER = "";
		public		string		UZCHG_USER
		{
			set
			{
				_UZCHG_USER = value;
			}
			get
			{
				return _UZCHG_USER;
			}
		}
	}
}
