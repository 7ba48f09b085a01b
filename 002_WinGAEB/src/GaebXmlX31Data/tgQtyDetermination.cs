namespace GaebXmlX31Data
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    [
    System.SerializableAttribute()]public class tgItemlistQD
    {

        private tgItemQD[] itemField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Item")]
        public tgItemQD[] Item
        {
            get
            {
                return this.itemField;
            }
            set
            {
                this.itemField = value;
            }
        }

        public WinGAEB.DoubleInt BuildOZ(string ozPart, string normalizedOzPart)
        {
            WinGAEB.DoubleInt result = new WinGAEB.DoubleInt();
            if (Item != null)
            {
                foreach (object obj in Item)
                {
                    var currentOzPart = ozPart;
                    var currentNormalizedOzPart = normalizedOzPart;
                    if (obj is tgItemQD)
                    {
                        try {
                            result += ((tgItemQD)obj).BuildOZ(currentOzPart, currentNormalizedOzPart);
                        }
                        catch (System.Exception  ex) {
                            WinGAEB.WinGAEBGlobals.FileLog.LogException(WinGAEB.Tools.LogLevel.Error, "tgItemListQD::BuildOZ()", ex);
                        }
                    }
                    else
                    {
                        GaebXmlData.StringHelper.ShowError("Falsches Objekt in tgItemList", GaebXmlData.ErrorLevel.Error, GaebXmlData.ErrorAudience.Internal);
                    }
                }
            }
            return result;
        }

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public string IdOfFirstItem {
			get
			{
				string result = null;
				if (Item != null)
				{
					foreach (object obj in Item)
					{
						if (obj is tgItemQD)
						{
							result = ((tgItemQD)obj).GetNormalizedOz();
							break;
						}
					}
				}
				return result;
			}
		}

	}
	
	/// <remarks/>
	[System.SerializableAttribute()]
	public class tgItemQD {
		
		private GaebXmlData.tgQDeterm _qtyDeterm;
		
		private string _oz;

		private string _normalizedOz;

		private string idField;
		
		private string rNoPartField;
		
		private string rNoIndexField;
		
		public GaebXmlData.tgQDeterm QtyDeterm {
			get {
				return this._qtyDeterm;
			}
			set {
				this._qtyDeterm = value;
			}
		}
		
		/// <remarks/>
		public decimal Qty {
			get {
				if (_qtyDeterm == null) {
					return (decimal)0;
				}
				return _qtyDeterm.Qty;
			}
			set {
				if (_qtyDeterm == null) {
					_qtyDeterm = new GaebXmlData.tgQDeterm();
				}
				_qtyDeterm.Qty = value;
			}
		}

		public bool ShouldSerializeQty()
		{
			return false;
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool QtySpecified {
			get {
				if (_qtyDeterm == null) {
					return false;
				}
				return _qtyDeterm.QtySpecified;
			}
			set {
				if (_qtyDeterm == null) {
					_qtyDeterm = new GaebXmlData.tgQDeterm();
				}
				_qtyDeterm.QtySpecified = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public tgQDetermItem[] QDetermItem {
			get {
				if (_qtyDeterm == null) {
					return null;
				}
				return _qtyDeterm.QDetermItem;
			}
			set {
				if (_qtyDeterm == null) {
					_qtyDeterm = new GaebXmlData.tgQDeterm();
				}
				_qtyDeterm.QDetermItem = value;			}
		}

		public bool ShouldSerializeQDetermItem()
		{
			bool result = false;

			return result;
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute(DataType="ID")]
		public string ID {
			get {
				return this.idField;
			}
			set {
				this.idField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute(DataType="token")]
		public string RNoPart {
			get {
				return this.rNoPartField;
			}
			set {
				this.rNoPartField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute(DataType="token")]
		public string RNoIndex {
			get {
				return this.rNoIndexField;
			}
			set {
				this.rNoIndexField = value;
			}
		}

		public WinGAEB.DoubleInt BuildOZ(string ozPart, string normalizedOzPart)
		{
			if (RNoPart != null)
			{
				if (ozPart == "")
				{
					_oz = ozPart = RNoPart;
					_normalizedOz = normalizedOzPart = GaebXmlData.StringHelper.TrimStartZerosExceptTheLastOne(RNoPart.Trim());
				}
				else
				{
					_oz = ozPart = ozPart + "." + RNoPart;
					_normalizedOz = normalizedOzPart = normalizedOzPart + "." + GaebXmlData.StringHelper.TrimStartZerosExceptTheLastOne(RNoPart.Trim());
				}

				if (RNoIndex != null && RNoIndex.Length > 0)
				{
					_oz = _oz + "." + RNoIndex;
					_normalizedOz = _normalizedOz + "." + GaebXmlData.StringHelper.TrimStartZerosExceptTheLastOne(RNoIndex.Trim());
				}
			}
			else
			{
				_oz = ozPart + ".";
				_normalizedOz = normalizedOzPart + ".";
			}

			WinGAEB.DoubleInt result = new WinGAEB.DoubleInt(1, 0);
			if (QtySpecified == true)
			{
				result.Right = 1;
			}
			return result;
		}

		public string GetOz()
		{
			return _oz;
		}

		public string GetNormalizedOz()
		{
			return _normalizedOz;
		}


		public virtual string Serialize()
		{
			try  {
				System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(this.GetType());
		 		System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
		        settings.NewLineChars = "\r\n";
            	settings.Indent = true;
            	settings.IndentChars = "\t"; 

				System.IO.MemoryStream memstream = new System.IO.MemoryStream();
		        System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(memstream, settings);
	            serializer.Serialize(xw, this);
				memstream.Seek(0, System.IO.SeekOrigin.Begin);
				System.IO.StreamReader sr = new System.IO.StreamReader(memstream);
				return sr.ReadToEnd();
			}
			
			catch (System.Exception ex)
			{
                WinGAEB.WinGAEBGlobals.FileLog.LogException(WinGAEB.Tools.LogLevel.Error, "tgItemQD::Serialize()", ex);
			}
			return "";
		}
		
		public static bool Deserialize(string xml, out tgItemQD obj, out System.Exception exception)
		{
			exception = null;
			obj = null;
			bool result = false;
			try
			{
				System.IO.StringReader stringReader = new System.IO.StringReader(xml);
				System.Xml.XmlTextReader xmlReader = new System.Xml.XmlTextReader(stringReader);
				xmlReader.XmlResolver = null;
				System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(tgItemQD));
				obj = (tgItemQD)serializer.Deserialize(xmlReader);
				result = true;
			}
			catch (System.Exception ex)
			{
				exception = ex;
				result = false;
			}
			return result;
		}

		public virtual bool SaveToFile(string fileName, out System.Exception exception)
		{
			exception = null;
			try
			{
				string xmlString = Serialize();
				System.IO.FileInfo fileInfo = new System.IO.FileInfo(fileName);
				System.IO.StreamWriter file = fileInfo.CreateText();
				file.WriteLine(xmlString);
				file.Close();
				return true;
			}
			catch (System.Exception ex)
			{
				exception = ex;
				return false;
			}
		}
		
		public static bool LoadFromFile(string fileName, out tgItemQD obj, out System.Exception exception)
		{
			exception = null;
			obj = null;
			try
			{
				System.IO.FileStream stream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				System.IO.StreamReader sr = new System.IO.StreamReader(stream);
				string str = sr.ReadToEnd();
				sr.Close();
				stream.Close();
				return Deserialize(str, out obj, out exception);
			}
			catch (System.Exception ex)
			{
				exception = ex;
				return false;
			}
		}

    }
    
    /// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute("QDetermItem")]
	public class tgQDetermItem {
		
		private tgQDetermItemQTakeoff qTakeoffField;
		
		private tgCtlgAssign1[] ctlgAssignField;
		
		/// <remarks/>
		public tgQDetermItemQTakeoff QTakeoff {
			get {
				return this.qTakeoffField;
			}
			set {
				this.qTakeoffField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("CtlgAssign")]
		public tgCtlgAssign1[] CtlgAssign {
			get {
				return this.ctlgAssignField;
			}
			set {
				this.ctlgAssignField = value;
			}
		}

        public tgQDetermItem()
        {
            qTakeoffField = new tgQDetermItemQTakeoff(null, false);
            ctlgAssignField = null;
        }

        public tgQDetermItem(bool isCommentLine)
        {
            qTakeoffField = new tgQDetermItemQTakeoff(isCommentLine);
            ctlgAssignField = null;
        }

        public tgQDetermItem(string init, bool patchAddress = false)
        {
            qTakeoffField = new tgQDetermItemQTakeoff(init, patchAddress);
            ctlgAssignField = null;
        }

        public tgQDetermItem(decimal init)
        {
            qTakeoffField = new tgQDetermItemQTakeoff(init);
            ctlgAssignField = null;
        }

        public bool IsEmpty()
        {
            bool result = true;
            if (QTakeoff != null && 
                QTakeoff.IsEmpty() == false)
            {
                result = false;
            }
            return result;
        }

        public bool IsNoCommentLine()
        {
            bool result = false;
            if (QTakeoff != null)
            {
                if (QTakeoff.IsCommentLine == null)
                    QTakeoff.FillIsCommentLine();
                if (QTakeoff.IsCommentLine != null  &&  
                    (bool)QTakeoff.IsCommentLine == false)
                {
                    result = true;
                }
            }
            return result;
        }
	}

    /// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute("QTakeoff")]
	public class tgQDetermItemQTakeoff 
    {
		private string rowField;

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool? IsCommentLine { get; set; }

		public void FillIsCommentLine()
		{
			if (!string.IsNullOrEmpty(Row) && (Row.Length > 12))
			{
				if (Row[12] == '*')
				{
					IsCommentLine = true;
				}
				else
				{
					IsCommentLine = false;	
				}
			}
			else
			{
				IsCommentLine = false;
			}
		}

        /// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute(DataType="normalizedString")]
		public string Row {
			get
			{
				return this.rowField;
			}
			set
			{
				this.rowField = value;
			}
		}
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string PrettyRow
        {
            get
            {
                string result = null;
                if (!string.IsNullOrEmpty(Row))
                {
                    if (rowField.Length > 69)
                    {
                        string kommentarString = rowField.Substring(13, 9);
                        string formelString = rowField.Substring(31, 38);
                        string kzString = rowField.Substring(12, 1);
                        string langTextString = rowField.Substring(13, 55);
                        if (kzString == "*")
                        {
                            IsCommentLine = true;
                            result = langTextString.TrimEnd();
                        }
                        else
                        {
                            IsCommentLine = false;
                            if (!string.IsNullOrEmpty(kommentarString.Trim()))
                            {
                                result = kommentarString.TrimEnd() + ":" + formelString.TrimEnd();
                            }
                            else
                            {
                                result = formelString.TrimEnd();
                            }
                        }
                    }
                    else
                    {
                        result = rowField;
                    }
                }
                else
                {
                    result = rowField;
                }
                return result;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string RowFromEdit
        {
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    WinGAEB.Tools.DA11ExportNode mydauNode = new WinGAEB.Tools.DA11ExportNode();
                    if (IsCommentLine == true)
                    {
                        mydauNode.LongComment = value;
                    }
                    else
                    {
                        if (value.Contains(":"))
                        {
                            string[] splitted = value.Split(new char[] { ':' });
                            string comment = splitted[0];
                            string formula = splitted[splitted.Length - 1];
                            mydauNode.Comment = comment;
                            mydauNode.Formula = formula;
                        }
                        else
                        {
                            mydauNode.Formula = value;
                        }
                        mydauNode.FormulaType = "91";
                        mydauNode.LineDA11.Blattnummer = WinGAEB.GAEB90ExportLineDA11._blattnummerCounter.ToString("0000");
                    }
                    rowField = mydauNode.SaveToString(false);
                }
                else
                {
                    rowField = value;
                }
            }
        }

        public void SetRowFromQty(decimal init)
        {
            WinGAEB.Tools.DA11ExportNode mydauNode = new WinGAEB.Tools.DA11ExportNode();
            mydauNode.Formula = string.Format("{0}=", init);
            mydauNode.FormulaType = "91";
            mydauNode.LineDA11.Blattnummer = WinGAEB.GAEB90ExportLineDA11._blattnummerCounter.ToString("0000");
            rowField = mydauNode.SaveToString(false);
        }


        public tgQDetermItemQTakeoff()
        {
            rowField = string.Empty;
            IsCommentLine = null;
        }

        public tgQDetermItemQTakeoff(bool isCommentLine)
        {
            rowField = string.Empty;
            IsCommentLine = isCommentLine;
        }

        public tgQDetermItemQTakeoff(string init, bool patchAddress = false)
        {
            if (patchAddress == true  &&  init.Length > 75)
            {
                 if (WinGAEB.GAEB90ExportLineDA11._zeileCounter.IsMax == true)
                {
                    WinGAEB.GAEB90ExportLineDA11._zeileCounter.Reset();
                    WinGAEB.GAEB90ExportLineDA11._blattnummerCounter++;
                }
                string adresse = string.Format(
                    "{0}{1}{2}", 
                    WinGAEB.GAEB90ExportLineDA11._blattnummerCounter.ToString("0000"), 
                    WinGAEB.GAEB90ExportLineDA11._zeileCounter++,
                    '0'
                    );
                init = init.Substring(0, 69) + adresse + init.Substring(75);
            }
            rowField = init;

			FillIsCommentLine();
        }

        public tgQDetermItemQTakeoff(decimal init)
        {
            SetRowFromQty(init);
        }

        public bool IsEmpty()
        {
            return string.IsNullOrEmpty(this.Row);
        }

        public void SetValue(string value)
        {
            this.RowFromEdit = value;
        }

        public WinGAEB.MarkupElement.FunctionToCallOnEditType SetterFunction()
        {
            return delegate(string value) { this.SetValue(value); };
        }


        public void MakeThisACommentLine()
        {
            if ((!string.IsNullOrEmpty(this.Row)) && (this.Row.Length > 12))
            {
                if (this.IsCommentLine != true)
                {
                    Row = Row.Substring(0, 12) + '*' + Row.Substring(13);
                }
            }
        }
    }

    [System.SerializableAttribute()]
    public class tgCtlgAssign1 {

        private string ctlgIDField;

        private string ctlgCodeField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string CtlgID
        {
            get
            {
                return this.ctlgIDField;
            }
            set
            {
                this.ctlgIDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string CtlgCode
        {
            get
            {
                return this.ctlgCodeField;
            }
            set
            {
                this.ctlgCodeField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class tgBoQCtgyQD {

        private GaebXmlData.tgCPVCode[] cPVCodeField;
        
        private string aLNBGroupNoField;
        
        private string aLNBSerNoField;
        
        private GaebXmlData.tgAccepted acceptedField;
        
        private bool acceptedFieldSpecified;
        
        private GaebXmlData.tgCtlgAssign[] ctlgAssignField;
        
        private tgBoQBodyQD boQBodyField;
        
        private string idField;
        
        private string rNoPartField;

		private string _oz;

		private string _normalizedOz;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CPVCode")]
        public GaebXmlData.tgCPVCode[] CPVCode
        {
            get
            {
                return this.cPVCodeField;
            }
            set
            {
                this.cPVCodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string ALNBGroupNo
        {
            get
            {
                return this.aLNBGroupNoField;
            }
            set
            {
                this.aLNBGroupNoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string ALNBSerNo
        {
            get
            {
                return this.aLNBSerNoField;
            }
            set
            {
                this.aLNBSerNoField = value;
            }
        }
        
        /// <remarks/>
        public GaebXmlData.tgAccepted Accepted
        {
            get
            {
                return this.acceptedField;
            }
            set
            {
                this.acceptedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AcceptedSpecified
        {
            get
            {
                return this.acceptedFieldSpecified;
            }
            set
            {
                this.acceptedFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CtlgAssign")]
        public GaebXmlData.tgCtlgAssign[] CtlgAssign
        {
            get
            {
                return this.ctlgAssignField;
            }
            set
            {
                this.ctlgAssignField = value;
            }
        }
        
        /// <remarks/>
        public tgBoQBodyQD BoQBody
        {
            get
            {
                return this.boQBodyField;
            }
            set
            {
                this.boQBodyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="ID")]
        public string ID
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="token")]
        public string RNoPart
        {
            get
            {
                return this.rNoPartField;
            }
            set
            {
                this.rNoPartField = value;
            }
        }

		public string GetOz()
		{
			return _oz;
		}

		public string GetNormalizedOz()
		{
			return _normalizedOz;
		}

		public WinGAEB.DoubleInt BuildOZ(string ozPart, string normalizedOzPart)
		{
			WinGAEB.DoubleInt result = null;
			if (RNoPart != null)
			{
				if (ozPart == "")
				{
					_oz = ozPart = RNoPart;
					_normalizedOz = normalizedOzPart = GaebXmlData.StringHelper.TrimStartZerosExceptTheLastOne(RNoPart.Trim());
				}
				else
				{
					_oz = ozPart = ozPart + "." + RNoPart;
					_normalizedOz = normalizedOzPart = normalizedOzPart + "." + GaebXmlData.StringHelper.TrimStartZerosExceptTheLastOne(RNoPart.Trim());
				}
			}
			else
			{
				_oz = ozPart + ".";
				_normalizedOz = normalizedOzPart + ".";
			}

			if (BoQBody != null)
			{
				string currentOzPart = _oz;
				string currentNormalizedOzPart = _normalizedOz;
				result = BoQBody.BuildOZ(currentOzPart, currentNormalizedOzPart);
			}
			return result;
		}
		
	}

    /// <remarks/>
    [System.SerializableAttribute()]
    public class tgBoQBodyQD {
        
        private object[] itemsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Itemlist", typeof(tgItemlistQD))]
        [System.Xml.Serialization.XmlElementAttribute("BoQCtgy", typeof(tgBoQCtgyQD))]
        public object[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }

		public WinGAEB.DoubleInt BuildOZ(string ozPart, string normalizedOzPart)
		{
			WinGAEB.DoubleInt result = new WinGAEB.DoubleInt();
			if (Items != null && Items.Length > 0)
			{
				foreach (object obj in Items)
				{
					if (obj is tgBoQCtgyQD)
					{
						string currentOzPart = ozPart;
						result += ((tgBoQCtgyQD)obj).BuildOZ(currentOzPart, normalizedOzPart);
					}
					else if (obj is tgItemlistQD)
					{
						string currentOzPart = ozPart;
						result += ((tgItemlistQD)obj).BuildOZ(currentOzPart, normalizedOzPart);
					}
					else
					{
						GaebXmlData.StringHelper.ShowError("Falsches Objekt in BoQBody", GaebXmlData.ErrorLevel.Error, GaebXmlData.ErrorAudience.Internal);
					}
				}
			}
			return result;
		}
		
	}
	
	/// <remarks/>
	[System.SerializableAttribute()]
	public class tgBoQQD {
		
		private GaebXmlData.tgBoQBkdn[] boQBkdnField;
		
		private GaebXmlData.tgCtlg ctlgField;
		
		private tgBoQBodyQD boQBodyField;
		
		private string idField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("BoQBkdn")]
		public GaebXmlData.tgBoQBkdn[] BoQBkdn {
			get {
				return this.boQBkdnField;
			}
			set {
				this.boQBkdnField = value;
			}
		}
		
		/// <remarks/>
		public GaebXmlData.tgCtlg Ctlg {
			get {
				return this.ctlgField;
			}
			set {
				this.ctlgField = value;
			}
		}
		
		/// <remarks/>
		public tgBoQBodyQD BoQBody {
			get {
				return this.boQBodyField;
			}
			set {
				this.boQBodyField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute(DataType="ID")]
		public string ID {
			get {
				return this.idField;
			}
			set {
				this.idField = value;
			}
		}

		public WinGAEB.DoubleInt BuildOZ(string ozPart, string normalizedOzPart)
		{
			WinGAEB.DoubleInt result = null;
			if (BoQBody != null)
			{
				result = BoQBody.BuildOZ(ozPart, normalizedOzPart);
			}
			return result;
		}
		
	}
	
	/// <remarks/>
	[System.SerializableAttribute()]
	public class tgQtyDetermInfo {
		
		private tgQtyDetermInfoMethodDescription methodDescriptionField;
		
		private string ordDescrField;
		
		private string projDescrField;
		
		private System.DateTime serviceProvisionStartDateField;
		
		private bool serviceProvisionStartDateSpecifiedField;
		
		private System.DateTime serviceProvisionEndDateField;
		
		private bool serviceProvisionEndDateSpecifiedField;
		
		private GaebXmlData.tgAddress creatorField;
		
		private GaebXmlData.tgAddress profilerField;
		
		private string contrNoField;
		
		private System.DateTime contrDateField;
		
		private bool contrDateSpecifiedField;
		
		private GaebXmlData.tgCnstSite cnstSiteField;
		
		private System.DateTime captureDateField;
		
		private bool captureDateSpecifiedField;

		/// <remarks/>
		public tgQtyDetermInfoMethodDescription MethodDescription {
			get {
				return this.methodDescriptionField;
			}
			set {
				this.methodDescriptionField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
		public string OrdDescr {
			get {
				return this.ordDescrField;
			}
			set {
				this.ordDescrField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
		public string ProjDescr {
			get {
				return this.projDescrField;
			}
			set {
				this.projDescrField = value;
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
		public System.DateTime ServiceProvisionStartDate
		{
			get
			{
				return this.serviceProvisionStartDateField;
			}
			set
			{
				this.serviceProvisionStartDateField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ServiceProvisionStartDateSpecified
		{
			get
			{
				return this.serviceProvisionStartDateSpecifiedField;
			}
			set
			{
				this.serviceProvisionStartDateSpecifiedField = value;
			}
		}

		public void SetServiceProvisionStartDate(string value)
		{
			System.DateTime date;
			if (System.DateTime.TryParse(value, out date))
			{
				ServiceProvisionStartDate = date;
				ServiceProvisionStartDateSpecified = true;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="date")]
		public System.DateTime ServiceProvisionEndDate {
			get {
				return this.serviceProvisionEndDateField;
			}
			set {
				this.serviceProvisionEndDateField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ServiceProvisionEndDateSpecified {
			get {
				return this.serviceProvisionEndDateSpecifiedField;
			}
			set {
				this.serviceProvisionEndDateSpecifiedField = value;
			}
		}

		public void SetServiceProvisionEndDate(string value)
		{
			System.DateTime date;
			if (System.DateTime.TryParse(value, out date))
			{
				ServiceProvisionEndDate = date;
				ServiceProvisionEndDateSpecified = true;
			}
		}

		/// <remarks/>
		public GaebXmlData.tgAddress Creator {
			get {
				return this.creatorField;
			}
			set {
				this.creatorField = value;
			}
		}
		
		/// <remarks/>
		public GaebXmlData.tgAddress Profiler {
			get {
				return this.profilerField;
			}
			set {
				this.profilerField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Namespace="http://www.wingaeb.de/DA31/3.2")]
		public string ContrNo {
			get {
				return this.contrNoField;
			}
			set {
				this.contrNoField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="date", Namespace="http://www.wingaeb.de/DA31/3.2")]
		public System.DateTime ContrDate {
			get {
				return this.contrDateField;
			}
			set {
				this.contrDateField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ContrDateSpecified {
			get {
				return this.contrDateSpecifiedField;
			}
			set {
				this.contrDateSpecifiedField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.wingaeb.de/DA31/3.2")]
		public GaebXmlData.tgCnstSite CnstSite {
			get {
				return this.cnstSiteField;
			}
			set {
				this.cnstSiteField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="date", Namespace="http://www.wingaeb.de/DA31/3.2")]
		public System.DateTime CaptureDate {
			get {
				return this.captureDateField;
			}
			set {
				this.captureDateField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool CaptureDateSpecified {
			get {
				return this.captureDateSpecifiedField;
			}
			set {
				this.captureDateSpecifiedField = value;
			}
		}
	}

	public class tgQtyDetermination 
    {
		
		private tgQtyDetermInfo qtyDetermInfoField;
		
		private string dpField;
		
		private GaebXmlData.tgOWN oWNField;
		
		private GaebXmlData.tgCTR cTRField;
		
		private GaebXmlData.tgAddText[] addTextField;
		
		private tgBoQQD boQField;

		/// <remarks/>
		public tgQtyDetermInfo QtyDetermInfo {
			get {
				return this.qtyDetermInfoField;
			}
			set {
				this.qtyDetermInfoField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
		public string DP {
			get {
				return this.dpField;
			}
			set {
				this.dpField = value;
			}
		}
		
		/// <remarks/>
		public GaebXmlData.tgOWN OWN {
			get {
				return this.oWNField;
			}
			set {
				this.oWNField = value;
			}
		}
		
		/// <remarks/>
		public GaebXmlData.tgCTR CTR {
			get {
				return this.cTRField;
			}
			set {
				this.cTRField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("AddText")]
		public GaebXmlData.tgAddText[] AddText {
			get {
				return this.addTextField;
			}
			set {
				this.addTextField = value;
			}
		}
		
		/// <remarks/>
		public tgBoQQD BoQ {
			get {
				return this.boQField;
			}
			set {
				this.boQField = value;
			}
		}

		public WinGAEB.DoubleInt BuildOZ(string ozPart, string normalizedOzPart)
		{
			WinGAEB.DoubleInt result = null;
			if (BoQ != null)
			{
				result = BoQ.BuildOZ(ozPart, normalizedOzPart);
			}
			return result;
		}
	}    
}
