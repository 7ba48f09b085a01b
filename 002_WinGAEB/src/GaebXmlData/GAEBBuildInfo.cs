/*
 * Holds the per-build settings for turning a GAEB source into a tree: list name, list date,
 * position-number mask, current level, lot and index flags, two serial counters and price-split
 * names. An instance comes either from a name and a mask or, through the explicit conversion, from
 * a GAEB90 root node. In that conversion the lot flag, the index flag and the price split are
 * taken from the source as well. The copy constructor copies every field into a new instance.
 * Levels is derived from the mask and is -1 while no mask is set.
 */
using System;
using WinGAEB;
using WinGAEB.Import;
using WinGAEB.Baum;

namespace GaebXmlData
{
    /// <summary>
    /// Sammelt gaebtypabhängig die Informationen, mit denen anderen Teilstrukturen für das Baumaufbau versorgt werden.
    /// </summary>
    public class GAEBBuildInfo {
        public const Boolean GAEB90False = false;
        String _lvName = null;
        /// <summary>
        /// The date starts at the creation time, but its Specified flag starts false, so the date
        /// counts as unset.
        /// </summary>
        DateTime _lvDate = DateTime.Now;
        Boolean _lvDateSpecified = false;
        Int32 _level = 0;
        Boolean _lots = false;
        Boolean _index = false;
        Int32 _altSerNo = 0;
        Int32 _subDescrSerNo = 0;
        OzMask _ozMask = null;
        PriceSplitNames _priceSplit = null;

        public GAEBBuildInfo(String lvName, OzMask ozMask) {
            this._lvName = lvName;
            this._lvDate = DateTime.Now;
            this._lvDateSpecified = false;
            this._level = 0;
            this._lots = false;
            this._index = false;
            this._altSerNo = 0;
            this._subDescrSerNo = 0;
            this._ozMask = ozMask;
            this._priceSplit = null;
        }

        /// <summary>
        /// wg. += muss dieser DeepCopy-Konstruktor existieren
        /// </summary>
        /// <param name="src">Instanz deren Struk kopiert wird.</param>
        public GAEBBuildInfo(GAEBBuildInfo src) {
            this._lvName = src._lvName;
            this._lvDate = src._lvDate;
            this._lvDateSpecified = src._lvDateSpecified;
            this._level = src._level;
            this._lots = src._lots;
            this._index = src._index;
            this._altSerNo = src._altSerNo;
            this._subDescrSerNo = src._subDescrSerNo;
            this._ozMask = src._ozMask;
            this._priceSplit = src._priceSplit;
        }

        /// <summary>
        /// Returns null when the root node is null or has no mask string. Otherwise the raw GAEB90
        /// mask is parsed, Index follows whether that mask has an index part, and Lots and the
        /// price split come from the root node.
        /// </summary>
        public static explicit operator GAEBBuildInfo(GAEB90RootNode rootNode) {
            GAEBBuildInfo gbi = null;
            if (rootNode != null) {
                String name = rootNode.LVName();
                String mask = rootNode.OZMask();
                OzMask om = new OzMask();
                if (mask != null) {
                    om.FromGaeb90RawString(mask);
                    gbi = new GAEBBuildInfo(name, om);
                    gbi._lots = rootNode.Lots();
                    gbi._index = om.HasIndex;
                    gbi._priceSplit = rootNode.PriceSplitInfo();
                }
            }

            return gbi;
        }

        public String LvName {
            get { return this._lvName; }
            set {
                // Names longer than 20 characters are cut to their first 20; a 25-character name
                // keeps characters 1 to 20. The value must not be null, because its Length is read
                // first.
                if (value.Length > 20)
                    this._lvName = value.Substring(0, 20);
                else
                    this._lvName = value;
            }
        }

        public Int32 Levels {
            get {
                // -1 tells callers that no mask exists, which keeps it apart from a real level
                // count.
                if (this._ozMask == null)
                    return -1;
                return this._ozMask.Levels;
            }
        }

        public Int32 Level {
            get { return _level; }
            set { _level = value; }
        }

        public Boolean Lots {
            get { return _lots; }
            set { _lots = value; }
        }

        public Boolean Index {
            get { return _index; }
            set { _index = value; }
        }

        public String AltSerNo {
            // The counter is exposed only as decimal text, e.g. "0" after a reset.
            get { return _altSerNo.ToString(); }
        }

        public String ResetAndGetAltSerNo() {
            // Always yields "0", since the counter is cleared before it is formatted.
            this._altSerNo = 0;
            return _altSerNo.ToString();
        }

        public String SubDescrSerNo {
            get { return _subDescrSerNo.ToString(); }
        }

        public void ResetSubDescrSerNo() {
            this._subDescrSerNo = 0;
        }

        public OzMask OzMask {
            get {
                return this._ozMask;
            }
        }

        public PriceSplitNames PriceSplit {
            get {
                return this._priceSplit;
            }
        }

    }
}
