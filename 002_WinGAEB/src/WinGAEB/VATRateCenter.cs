/*
 * Holds one document's low and high VAT rates and its currency names, and reports every change
 * through public delegate fields. Static default rates are shared by all instances. Each instance
 * subscribes to the static default-change delegates in its constructor and follows a new default
 * only while its own rate source is still at or below ApplicationDefault. A rate can be set three
 * ways: directly through the properties, by parsing user text, or by classifying an award value in
 * SetVATRateFromAward, which records its source as CurrentAward. Dispose must be called to detach
 * an instance from the static delegates, because they keep a reference to it.
 */
using System;

using WinGAEB.Settings;
using WinGAEB.Tools;

namespace WinGAEB
{
	/// <summary>
	/// VAT rates and currency
	/// </summary>
	/// <remarks>Man hüte sich vor einem nackten Null-Wert! Das wäre "ohne Mehrwertsteuer"!</remarks>
	public class VatRateCenter : IDisposable
	{
		/// <summary>
		/// Each delegate field starts with a no-op handler, so invoking it with no subscribers does
		/// nothing. Listeners are added with +=.
		/// </summary>
		public delegate void OnChangeVatRateType(double? newVal);
		public delegate void OnChangeStringType(string newVal);
		public OnChangeVatRateType CallOnChangeHighVatRate = delegate (double? newVal) {  /* no code -- just to avoid NullReferenceExceptions */ };
		public OnChangeVatRateType CallOnChangeLowVatRate = delegate (double? newVal) {  /* no code -- just to avoid NullReferenceExceptions */ };
		public OnChangeStringType CallOnChangeCurrencyShort = delegate (string newVal) {  /* no code -- just to avoid NullReferenceExceptions */ };
		public OnChangeStringType CallOnChangeCurrencyLong = delegate (string newVal) {  /* no code -- just to avoid NullReferenceExceptions */ };
		public OnChangeStringType CallOnZeroQuantities = delegate (string newVal) {  /* no code -- just to avoid NullReferenceExceptions */ };
		/// <summary>
		/// These static delegates are shared. Every instance adds its SetXVATRateFromDefault
		/// handler to them.
		/// </summary>
		public static OnChangeVatRateType CallOnChangeDefaultHighVatRate = delegate (double? newVal) {  /* no code -- just to avoid NullReferenceExceptions */ };
		public static OnChangeVatRateType CallOnChangeDefaultLowVatRate = delegate (double? newVal) {  /* no code -- just to avoid NullReferenceExceptions */ };
		/// <summary>
		/// Null means no default has been set and is distinct from 0.
		/// </summary>
		static double? _lowDefaultVatRate = null;
		static double? _highDefaultVatRate = null;
		const double LOW_VAT_DEFAULT = 7;
		const double HIGH_VAT_DEFAULT = 19;
		const double VAT_TOLERANCE = 6;
		/// <summary>
		/// The exclusive upper bound for award rates: 50 or more throws.
		/// </summary>
		const double VAT_MAXIMUM = 50;
		double? _lowVatRate;
		double? _highVatRate;
		/// <summary>
		/// The SetXVATRateFromDefault handlers compare with &lt;=, so the order of the VATSource
		/// values decides which sources a default may overwrite.
		/// </summary>
		VATSource _lowVatSource;
		VATSource _highVatSource;
		string _currencyShort;
		string _currencyLong;
		/// <summary>
		/// When true, award rates below 13 are taken as the high rate instead of the low one.
		/// </summary>
		bool _useHighRateOnly;
		/// <summary>
		/// A new instance starts from the current static defaults, with both sources at
		/// ApplicationDefault. _currencyLong stays null while _currencyShort is "".
		/// </summary>
		public VatRateCenter()
		{
			_lowVatSource = VATSource.ApplicationDefault;
			_highVatSource = VATSource.ApplicationDefault;
			_lowVatRate = _lowDefaultVatRate;
			_highVatRate = _highDefaultVatRate;
			CallOnChangeDefaultLowVatRate += SetLowVATRateFromDefault;
			CallOnChangeDefaultHighVatRate += SetHighVATRateFromDefault;
			_currencyShort = "";
			_useHighRateOnly = false;
		}
		/// <summary>
		/// The source instance is ignored. The result equals a default-constructed one.
		/// </summary>
		VatRateCenter(VatRateCenter src) : this() { }

		/// <summary>
		/// Removes handlers one at a time from the front of each invocation list until the delegate
		/// becomes null. It then leaves the static default delegates. Exceptions are logged, not
		/// rethrown.
		/// </summary>
		public virtual void Dispose()
		{
			try
			{
				while ((CallOnChangeHighVatRate != null) && (CallOnChangeHighVatRate.GetInvocationList()).Length > 0)
					CallOnChangeHighVatRate -= (OnChangeVatRateType)(CallOnChangeHighVatRate.GetInvocationList())[0];
				while ((CallOnChangeLowVatRate != null) && (CallOnChangeLowVatRate.GetInvocationList()).Length > 0)
					CallOnChangeLowVatRate -= (OnChangeVatRateType)(CallOnChangeLowVatRate.GetInvocationList())[0];
				CallOnChangeDefaultLowVatRate -= SetLowVATRateFromDefault;
				CallOnChangeDefaultHighVatRate -= SetHighVATRateFromDefault;
				GC.SuppressFinalize(this);
			}
			catch (Exception ex) { WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "VatRateCenter::Dispose()", ex); }
		}
		/// <summary>
		/// Clears the same subscriptions as Dispose, plus the currency and zero-quantity delegates.
		/// </summary>
		~VatRateCenter()
		{
			try
			{

				while ((CallOnChangeHighVatRate != null) && (CallOnChangeHighVatRate.GetInvocationList().Length > 0))
					CallOnChangeHighVatRate -= (OnChangeVatRateType)(CallOnChangeHighVatRate.GetInvocationList())[0];
				while ((CallOnChangeLowVatRate != null) && (CallOnChangeLowVatRate.GetInvocationList().Length > 0))
					CallOnChangeLowVatRate -= (OnChangeVatRateType)(CallOnChangeLowVatRate.GetInvocationList())[0];
				while ((CallOnChangeCurrencyShort != null) && (CallOnChangeCurrencyShort.GetInvocationList().Length > 0))
					CallOnChangeCurrencyShort -= (OnChangeStringType)(CallOnChangeCurrencyShort.GetInvocationList())[0];
				while ((CallOnChangeCurrencyLong != null) && (CallOnChangeCurrencyLong.GetInvocationList().Length > 0))
					CallOnChangeCurrencyLong -= (OnChangeStringType)(CallOnChangeCurrencyLong.GetInvocationList())[0];
				while ((CallOnZeroQuantities != null) && (CallOnZeroQuantities.GetInvocationList().Length > 0))
					CallOnZeroQuantities -= (OnChangeStringType)(CallOnZeroQuantities.GetInvocationList())[0];
				CallOnChangeDefaultLowVatRate -= SetLowVATRateFromDefault;
				CallOnChangeDefaultHighVatRate -= SetHighVATRateFromDefault;
			}
			catch (Exception ex) { WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "VatRateCenter::~VatRateCenter()", ex); }
		}

		public static double? LowDefaultVatRate
		{
			set
			{
				// The lifted comparison treats a change from null to 7 as a change, so subscribers
				// are notified. Setting the same value again fires nothing.
				if (_lowDefaultVatRate != value)
				{
					_lowDefaultVatRate = value;
					CallOnChangeDefaultLowVatRate.Invoke(_lowDefaultVatRate);
				}
			}
			get { return _lowDefaultVatRate; }
		}
		public static double? HighDefaultVatRate
		{
			set
			{
				if (_highDefaultVatRate != value)
				{
					_highDefaultVatRate = value;
					CallOnChangeDefaultHighVatRate.Invoke(_highDefaultVatRate);
				}
			}
			get { return _highDefaultVatRate; }
		}
		public double? LowVatRate
		{
			set
			{
				if (_lowVatRate != value)
				{
					_lowVatRate = value;
					// Calling the delegate directly is the same as Invoke.
					CallOnChangeLowVatRate(_lowVatRate);
				}
			}
			get { return _lowVatRate; }
		}
		public double? HighVatRate
		{
			set
			{
				if (_highVatRate != value)
				{
					_highVatRate = value;
					CallOnChangeHighVatRate.Invoke(_highVatRate);
				}
			}
			get { return _highVatRate; }
		}
		/// <summary>
		/// Example: "7 %" is trimmed of '%' and spaces at both ends to "7" and parses to 7. Text
		/// that is empty, a single space, "n.a." or unparseable is ignored silently.
		/// Double.TryParse uses the current culture, so whether "7,5" parses depends on it. The
		/// source becomes UserInput only after a successful parse.
		/// </summary>
		public void SetLowVATRate(string value)
		{
			try
			{
				// A null value passes these tests, fails at Trim and is caught and logged.
				if (value != "" && value != " " && value != "n.a.")
				{
					string val = value.Trim(new char[] { '%', ' ' });
					double dval = 0;
					if (Double.TryParse(val, out dval))
					{
						LowVatRate = dval;
						_lowVatSource = VATSource.UserInput;
					}
				}
			}
			catch(Exception ex) { WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "VatRateCenter::SetLowVATRate()", ex); }
		}
		public void SetHighVATRate(string value)
		{
			try
			{
				if (value != "" && value != " " && value != "n.a.")
				{
					string val = value.Trim(new char[] { '%', ' ' });
					double dval = 0;
					if (Double.TryParse(val, out dval))
					{
						HighVatRate = dval;
						_highVatSource = VATSource.UserInput;
					}
				}
			}
			catch(Exception ex) { WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "VatRateCenter::SetHighVATRate()", ex); }
		}
		/// <summary>
		/// Follows the shared default only while no user input or award value has raised the
		/// source.
		/// </summary>
		void SetLowVATRateFromDefault(double? value)
		{
			if (_lowVatSource <= VATSource.ApplicationDefault)
				LowVatRate = value;
		}
		void SetHighVATRateFromDefault(double? value)
		{
			if (_highVatSource <= VATSource.ApplicationDefault)
				HighVatRate = value;
		}
		/// <summary>
		/// Setzt die Mehrwertsteuersätze nach Ergebnis aus der Vergabeart.
		/// MWSt-Sätze über 50 sind absoluter Nonsens -- denk an die Zuschläge!
		/// </summary>
		/// <returns>True wenn der erste MWSt-Wert verwendet wurde</returns>
		public bool SetVATRateFromAward(decimal value)
		{
			// Example of the classification: 0 sets both rates to 0, 7 becomes the low rate and
			// returns true, 13 or 19 becomes the high rate, and 50 throws. With UseHighRateOnly, 7
			// also becomes the high rate. Each conflict check throws before any assignment, so the
			// first award value stays in place.
			double val = (double)value;
			bool rueckgabe = false;
			if (val < 0)
				throw new Exception(string.Format("Negativer Mehrwertsteuersatz: {0}", val));
			if (val == 0)
			{
				// A zero award arriving after a nonzero award high rate throws and keeps the
				// earlier rate.
				if ((_highVatSource == VATSource.CurrentAward) && (HighVatRate != null) && (HighVatRate != 0))
					throw new Exception(string.Format("Zwei Standard-Mehrwertsteuersätze gefunden: {0}% und {1}%. {0}% wird verwendet.", HighVatRate, val));
				HighVatRate = val;
				_highVatSource = VATSource.CurrentAward;
				LowVatRate = val;
				_lowVatSource = VATSource.CurrentAward;
			}
			else if (val < 7 + 6 && !UseHighRateOnly) //VAT_MINIMUM = VAT_REDUZED + VAT_TOLERANCE
			{
				if ((_lowVatSource == VATSource.CurrentAward) && (val != LowVatRate))
					throw new Exception(string.Format("Zwei reduzierte Mehrwertsteuersätze gefunden: {0}% und {1}%. {0}% wird verwendet.", LowVatRate, val));
				LowVatRate = val;
				_lowVatSource = VATSource.CurrentAward;
				rueckgabe = true;
			}
			else if (val < VAT_MAXIMUM)
			{
				if ((_highVatSource == VATSource.CurrentAward) && (val != HighVatRate))
				{
					// An earlier award high rate of 0, from a zero award, is replaced by the new
					// value without an exception. The message adds its "which rate is used"
					// sentence only outside read-only mode.
					if (HighVatRate != 0)
						throw new Exception(string.Format("Zwei Standard-Mehrwertsteuersätze gefunden: {0}% und {1}%." + ((WinGAEBGlobals.ReadOnlyModus == false)?" {0}% wird verwendet.":""), HighVatRate, val));
				}
				HighVatRate = val;
				_highVatSource = VATSource.CurrentAward;
			}
			else
				throw new Exception(string.Format("Unvernünftig hoher Mehrwertsteuersatz: {0}", val));
			return rueckgabe;
		}
		public string CurrencyShort
		{
			set
			{
				// Null is ignored, so a currency name can never be cleared back to null.
				if (value != null)
					if (_currencyShort != value)
					{
						_currencyShort = value;
						CallOnChangeCurrencyShort.Invoke(value);
					}
			}
			get { return _currencyShort; }
		}
		/// <summary>
		/// Short and long names are set separately, so subscribers may receive two notifications.
		/// </summary>
		public void SetCurrencyStrings(CurrencyStrings value)
		{
			CurrencyShort = value.CurrencyShort;
			CurrencyLong = value.CurrencyLong;
		}
		public string CurrencyLong
		{
			set
			{
				if (value != null)
					if (_currencyLong != value)
					{
						_currencyLong = value;
						CallOnChangeCurrencyLong.Invoke(value);
					}
			}
			get { return _currencyLong; }
		}
		public bool UseHighRateOnly
		{
			set { _useHighRateOnly = value; }
			get { return _useHighRateOnly; }
		}
		public void ZeroQuantities()
		{ 
			// Sends "n.a.", the same marker that SetLowVATRate and SetHighVATRate skip. The null
			// test matters once the finalizer has emptied the delegate.
			if (CallOnZeroQuantities != null)
				CallOnZeroQuantities.Invoke("n.a.");
		}
	}
}
