/*
 * Turns the token stream of a Gaeb90Lexer into a GAEB90RootNode tree. The inherited QUT.Gppg
 * shift-reduce engine walks the static state and rule tables built in the static constructor, and
 * on each reduction it calls DoAction with the rule number. The actions drive a single cursor,
 * _aktuell. InitKnoten opens a child node and steps into it, NeueZeile appends a hidden Zeile node
 * holding one input line under the cursor, HochKnoten steps back to the parent and LoeschKnoten
 * discards the open node. Most structures are opened by an empty helper rule that reduces right
 * after their first line is shifted, and closed by the rule that completes them, so every open
 * needs a matching close. The root is shared with the scanner, and a LineCounter handed to the
 * scanner supplies the line numbers that fehler and formaterr put into the LoadStatistics
 * warnings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using WinGAEB.Tools;
using WinGAEB.Baum;
using WinGAEB.LoadStatistics;


namespace WinGAEB.Import
{
  /// <summary>
  /// The parse loop, the value stack and error recovery (yyerrok) come from
  /// QUT.Gppg.ShiftReduceParser; this class adds only the tables, the tree-building actions and the
  /// naming of tokens.
  /// </summary>
  public class Gaeb90Parser: QUT.Gppg.ShiftReduceParser<ValueType, QUT.Gppg.LexLocation>
  {
    #region Properties
    /// <summary>
    /// Root of the tree built while parsing. The setter replaces only this reference: _aktuell and
    /// the scanner's Baum keep pointing at the tree created in the constructor, so nodes added
    /// later still go there.
    /// </summary>
    public GAEB90RootNode Baum
    {
      get
      {
        return _baum;
      }
      set
      {
        _baum = value;
      }
    }
    #endregion

    #region ShiftReduceParser Erweiterung

    /// <summary>
    /// Hands the tables to the base engine. The arrays are static and built once in the static
    /// constructor, so each instance registers the same ones.
    /// </summary>
    protected override void Initialize() 
    {
      // The engine needs these two codes to recognise end of input and to run the error-recovery
      // productions whose actions call yyerrok.
      InitSpecialTokens((int)Gaeb90Token.error, (int)Gaeb90Token.EOF);
      InitStates(states);
      InitRules(rules);
      InitNonTerminals(nonTerms);
    }

    #endregion

    #region Variablen Deklaration
    /// <summary>
    /// Cursor: the node that NeueZeile appends to and under which InitKnoten nests. It starts at
    /// the root, and HochKnoten never moves it above the root.
    /// </summary>
    private GAEB90Node          _aktuell; 
    private GAEB90RootNode      _baum;
    /// <summary>
    /// Receives each parser warning twice: as a plain string through AddWarning and as a tMessage
    /// through MessagesAward.
    /// </summary>
    LoadStatistics.LoadStatistics _loadStatistics;
    /// <summary>
    /// The same instance is given to the scanner in the constructor, so the Line that the warnings
    /// report is whatever position the scanner holds when an action runs.
    /// </summary>
    private LineCounter         _lineCounter;
    #endregion
    
    
    #region Konstruktor

    /// <summary>
    /// Wires parser and scanner to one root and one line counter. The scanner passed in gets its
    /// Baum and LineCounter overwritten here, so it should be used only with this parser.
    /// </summary>
    public Gaeb90Parser (Gaeb90Lexer scanner, LoadStatistics.LoadStatistics loadStatistics)
		  : base(scanner)
    {
      _baum = new GAEB90RootNode();
      // Because the cursor starts at the root, the first InitKnoten creates a top-level child of
      // the root.
      _aktuell = _baum;
      // The scanner gets the same root object, so the scanner and the parser see one tree.
      scanner.Baum = _baum;
      _loadStatistics = loadStatistics;
      _lineCounter = new LineCounter();
      scanner.LineCounter = _lineCounter;
    }

    #endregion

    #region Knotenhilfsroutinen
    /// <summary>
    /// Erstellt einen Knoten vom in Parameter type definierten Typ und
    /// ordnet ihn als Kindknoten dem aktuellen vorhandenen Knoten unter.
    /// </summary>
    /// <param name="type">Der Typ des TNode</param>
    public void InitKnoten(WinGAEB.Baum.TNode type)
    {
      // The node gets its type at creation. Only the three types in the switch are hidden; all
      // other types keep whatever Visible value the GAEB90Node constructor gives them.
      GAEB90Node NewNode = new WinGAEB.Baum.GAEB90Node(type);
      if (NewNode  != null)
      {
        // BeginnLV, EndeLV and STLBBauSchluessel nodes are hidden. Their lines are still kept in
        // the tree.
        switch (type)
        {
          case TNode.BeginnLV:
          case TNode.EndeLV:
          case TNode.STLBBauSchluessel:
            NewNode.Visible = false;
            break;
        }
        // The node is appended first and the cursor then moves into it. Every later NeueZeile and
        // InitKnoten lands inside this node until HochKnoten or LoeschKnoten leaves it. For
        // example, rule 65 opens an LVGruppe and rules 60 to 62 close it.
        _aktuell.AddChild(NewNode);
        _aktuell = NewNode; // Cursor setzen
      }
    }

    /// <summary>
    /// Löscht den im Cursor vermerkten Knoten aus der Parserstruktur
    /// undsetzt Aktuell auf den Vaterknoten
    /// (wird von der Parserfunktion genutzt)
    /// </summary>
    public void LoeschKnoten()
    {
      GAEB90Node Vater = null;
      // When there is no cursor or the cursor is on the root (no parent), nothing happens, so the
      // root is never removed. Otherwise the node is detached together with the lines and children
      // already appended under it. The error rules use this to drop a partly parsed structure and
      // return to the parent.
      if (_aktuell != null && _aktuell.Parent != null) // hat der aktuelle Knoten existenz und einen Vater
      {
        Vater = _aktuell.Parent; // Vater des aktuellen Knoten merken
        Vater.RemoveChild(_aktuell); // aktuellen Knoten loeschen
        _aktuell = Vater; // Cursor eine Ebene hoeher setzen
      }
    }
    
    /// <summary>
    /// Übergibt die Zeile Zeile als Kindknoten dem Cursorknoten
    /// (wird vom Parser eingesetzt)
    /// </summary>
    /// <param name="zeile"></param>
    public void NeueZeile(String zeile)
    {
      int iZeilenart;
      String sZeilenart;

      // A line beginning with 00 also carries the data type in characters 10 and 11, counted from
      // zero. Example: if those two characters are 83, DaType becomes 83. The checks in rules 140
      // and 191 later compare against that value.
      if (zeile.StartsWith("00"))
      {
        // Substring is outside the try block. A 00 line shorter than 12 characters therefore
        // throws ArgumentOutOfRangeException out of NeueZeile. zeile must also be non-null for
        // StartsWith.
        sZeilenart = zeile.Substring(10, 2);
        try
        {
          // Int32.Parse accepts surrounding whitespace and a sign. Anything else, for example two
          // letters, throws a FormatException, which the catch block below handles.
          iZeilenart = Int32.Parse(sZeilenart);
        }
        catch (Exception ex)
        {
          WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "Gaeb90Parser::NeueZeile()", ex);
          // A failed parse is logged and treated like 0, which leaves DaType unchanged.
          iZeilenart = 0;
        }

        // Zero is skipped, so a 00 line with 00 or a non-numeric value in that field does not
        // clear a value set earlier.
        if(iZeilenart != 0)
            _baum.DaType = iZeilenart;  // GAEB-Art setzen
      }

      // Every line, including 00 lines, becomes a hidden Zeile child of the cursor. The cursor
      // does not move, so consecutive calls keep the input order under one node.
      GAEB90Node node = new GAEB90Node(TNode.Zeile);
      node.Data = zeile;      
      node.Visible = false;
      _aktuell.AddChild(node);
    }

    /// <summary>
    /// Ändert den Typ von Knoten in type um.
    /// </summary>
    /// <param name="current"></param>
    /// <param name="type"></param>
    private void ChangeNode (GAEB90Node current, TNode type)
    {
      if (current != null)
        current.Type = type;
    }

    /// <summary>
    /// Hochsetzen eines Knotens
    /// </summary>
    public void HochKnoten()
    {
      // The comparison with _baum stops the cursor at the root. An extra HochKnoten is then a
      // no-op and never sets the cursor to null.
      if (_aktuell != null && _baum != _aktuell)
        _aktuell = _aktuell.Parent;
    }

    /// <summary>
    /// Behandelt einen Fehler im Positions- und Textbereich
    /// </summary>
    /// <param name="errorText"></param>
    private void fehler (string errorText)
    {
      // The line number is read from the counter shared with the scanner at the moment the action
      // runs.
      String error = String.Format("Fehler in Zeile {0}: {1}",
                                   _lineCounter.Line, errorText);
      // The warning is stored in two forms: a plain text entry, and a structured tMessage with
      // code W2163 that carries the line number as its source.
      _loadStatistics.AddWarning(error);
      tMessageSource source = new tMessageSource();
      source.LineNo   = _lineCounter.Line.ToString();
      tMessage warning = new tMessage("W2163", "Gaeb90Parser", "Gaeb90Parser", "fehler()",
                             "Error", "Parserfehler", error, source);
      _loadStatistics.MessagesAward.AddWarning(warning);
    }

    /// <summary>
    /// Behandelt einen Formatfehler im Positions- und Textbereich
    /// </summary>
    /// <param name="errorText"></param>
    private void formaterr(string errorText)
    {
      // Same as fehler except for code W2164 and the method name given to the tMessage. The
      // actions call it when a line is out of format but parsing goes on, as in rules 140, 189,
      // 191 and 215 to 217.
      String error = String.Format("Fehler in Zeile {0}: {1}",
                                   _lineCounter.Line, errorText);
      _loadStatistics.AddWarning(error);
      tMessageSource source = new tMessageSource();
      source.LineNo = _lineCounter.Line.ToString();
      tMessage warning = new tMessage("W2164", "Gaeb90Parser", "Gaeb90Parser", "formaterr()",
                             "Error", "Parserfehler", error, source);
      _loadStatistics.MessagesAward.AddWarning(warning);
    }    
    #endregion   

    /// <summary>
    /// The engine calls this once per reduction, with the rule number as the action; rules without
    /// a case, such as 1 to 3, 11 and 13, build nothing. While a rule of n symbols reduces,
    /// ValueStack[Depth-n] is its first symbol and Depth-1 its last. The ZA member of an entry is
    /// what NeueZeile stores as the line. An empty helper rule reduces right after the token before
    /// it is shifted, so that token is at Depth-1.
    /// </summary>
    protected override void DoAction (int action)
    {
      switch (action)
      {
				// Rule 4, VertrglRegelX -> IVR VertrglRegelY. IVR (rule 5) opened a VertraglRegel
				// node before any of its lines was read, and this closes it.
				case 4:
					{ HochKnoten(); }
					break;
				// Rule 5, the empty IVR. State 0 reduces it when the next terminal is 3 or 1, so
				// the VertraglRegel node exists before the page actions or the error branch run.
				case 5:
					{ InitKnoten(TNode.VertraglRegel); }
					break;
				// Rule 6, VertrglRegelY -> VR1 5. The terminal-5 line goes into the last page,
				// which is still open, and then the cursor leaves that page; rule 4 then leaves
				// the VertraglRegel node.
				case 6:
					{
      NeueZeile(ValueStack[ValueStack.Depth-1].ZA);
      HochKnoten(); }
					break;
				// Rule 7, VertrglRegelY -> VertrglRegelY VR1 5, does the same for each further
				// group of pages closed by a terminal-5 line.
				case 7:
					{
      NeueZeile(ValueStack[ValueStack.Depth-1].ZA);
      HochKnoten(); }
					break;
				// Rule 8, the empty Anon@1 in VertrglRegelY -> 1 Anon@1 5. It reports the error
				// and removes the node the cursor is on; rule 9 then needs the terminal-5 line,
				// which is not stored.
				case 8:
					{ fehler("Vertragliche Regelung (ZAT0 erwartet)");
                                                            LoeschKnoten(); }
					break;
				// Rule 9 completes that production. yyerrok ends error-recovery mode, so the next
				// syntax error is reported at once instead of being suppressed.
				case 9:
					{ yyerrok(); }
					break;
				// Rule 10, Anon@2 in VR1 -> 3 Anon@2 VR2. It fires right after the first
				// terminal-3 line, opens the first page and stores that line in the page.
				case 10:
					{
      InitKnoten(TNode.VertraglRegelPage);
      NeueZeile(ValueStack[ValueStack.Depth-1].ZA);  }
					break;
				case 12:
					{
      HochKnoten();
      InitKnoten(TNode.VertraglRegelPage);
      NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rules 14 and 15, VR2 -> 4 and VR2 -> VR2 4, append each terminal-4 line to the
				// current page.
				case 14:
					{
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 15:
					{
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rule 17, the empty Anon@4 in VertrglRegel -> IVN VRN1 5 Anon@4. It reduces after
				// terminal 5 is shifted, so Depth-1 is the 5-line. That line goes into the last
				// Nachspann page, and the cursor then moves up one level.
				case 17:
					{
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); HochKnoten(); }
					break;
				// Rule 18 completes the Nachspann block; its action only calls yyerrok.
				case 18:
					{ yyerrok(); }
					break;
				// Rule 19, the empty IVN, opens the VertraglRegelNachspann node before its first
				// page line.
				case 19:
					{
      InitKnoten(TNode.VertraglRegelNachspann);   }
					break;
				// Rule 20, Anon@5 in VRN1 -> 3 Anon@5 VRN2, opens the first Nachspann page with
				// its terminal-3 line, like rule 10.
				case 20:
					{
      InitKnoten(TNode.VertraglRegelNachspannPage);
      NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rule 22 starts a sibling Nachspann page for each further terminal-3 line, like
				// rule 12.
				case 22:
					{
      HochKnoten();
      InitKnoten(TNode.VertraglRegelNachspannPage);
      NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rules 24 and 25 append each terminal-4 line to the current Nachspann page.
				case 24:
					{ NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 25:
					{
      NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rule 28, Anon@7 in La2 -> ILA2 35 Anon@7 La46, stores the terminal-35 line in
				// the Lohnaenderung node that ILA2 opened.
				case 28:
					{ NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rule 29 closes that node after its La46 lines.
				case 29:
					{ HochKnoten(); }
					break;
				// Rule 30 is the same as rule 28 for the variant La2 -> ILA2 37 Anon@8 La46,
				// storing the terminal-37 line.
				case 30:
					{ NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rule 31 closes the node of the terminal-37 variant.
				case 31:
					{ HochKnoten(); }
					break;
				// Rule 32, Anon@9 in La2 -> ILA2 1 Anon@9 36. It reports the error and removes the
				// node that ILA2 opened; rule 33 then needs one terminal-36 line, which is not
				// stored.
				case 32:
					{ fehler("Lohnaenderung (ZA25 oder ZA 47 erwartet)");
                                            LoeschKnoten(); }
					break;
				case 33:
					{ yyerrok(); }
					break;
				// Rule 34, the empty ILA2. State 6 reduces it when the next terminal is 35, 37 or
				// 1, so the node exists before either variant or the error branch.
				case 34:
					{ InitKnoten(TNode.Lohnaenderung); }
					break;
				// Rules 35 to 43 are La46 with one to nine terminal-36 lines, one rule per count,
				// so a single La46 holds at most nine lines. Each action appends its lines oldest
				// first. For rule 37 (three lines) the calls run Depth-3, Depth-2, Depth-1, which
				// keeps the input order.
				case 35:
					{ NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 36:
					{
       NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 37:
					{
       NeueZeile(ValueStack[ValueStack.Depth-3].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 38:
					{
       NeueZeile(ValueStack[ValueStack.Depth-4].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-3].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 39:
					{
       NeueZeile(ValueStack[ValueStack.Depth-5].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-4].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-3].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 40:
					{
       NeueZeile(ValueStack[ValueStack.Depth-6].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-5].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-4].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-3].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 41:
					{
       NeueZeile(ValueStack[ValueStack.Depth-7].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-6].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-5].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-4].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-3].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 42:
					{
       NeueZeile(ValueStack[ValueStack.Depth-8].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-7].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-6].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-5].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-4].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-3].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rule 43, nine lines. State 35 reduces it without reading a further terminal, so
				// a tenth terminal-36 line cannot extend this La46.
				case 43:
					{
       NeueZeile(ValueStack[ValueStack.Depth-9].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-8].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-7].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-6].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-5].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-4].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-3].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rules 60, 61 and 62 are the LVGruppe forms. Whichever one matches closes the
				// node that ILVG (rule 65) opened, after the AbschluszLVGruppe lines have been
				// appended to it.
				case 60:
					{ HochKnoten(); }
					break;
				case 61:
					{HochKnoten(); }
					break;
				case 62:
					{ HochKnoten();}
					break;
				// Rule 63, Anon@10 in LVGruppe -> ILVG 1 Anon@10 AbschluszLVGruppe, only reports
				// the error. The node stays open, so the closing lines (rules 89 and 90) still
				// land in it.
				case 63:
					{ fehler("Fehler in LV-Gruppe - Gruppe kann nicht verarbeitet werden!"); }
					break;
				// Rule 64 then removes the LVGruppe node with everything appended so far,
				// including those closing lines, and calls yyerrok. The cursor ends on the parent,
				// the same place the normal forms leave it.
				case 64:
					{ LoeschKnoten();
                                                                yyerrok(); }
					break;
				// Rule 65, ILVG -> 16, opens the group and stores its terminal-16 line as the
				// group's first child.
				case 65:
					{ InitKnoten(TNode.LVGruppe);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rules 80 to 88 are EinleitungLVGruppe with one to nine terminal-17 lines (rule
				// 79 allows none). The lines are appended oldest first into the open group.
				case 80:
					{
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 81:
					{
       NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 82:
					{
       NeueZeile(ValueStack[ValueStack.Depth-3].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 83:
					{
       NeueZeile(ValueStack[ValueStack.Depth-4].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-3].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 84:
					{
       NeueZeile(ValueStack[ValueStack.Depth-5].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-4].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-3].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 85:
					{
       NeueZeile(ValueStack[ValueStack.Depth-6].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-5].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-4].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-3].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 86:
					{
       NeueZeile(ValueStack[ValueStack.Depth-7].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-6].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-5].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-4].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-3].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 87:
					{
       NeueZeile(ValueStack[ValueStack.Depth-8].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-7].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-6].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-5].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-4].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-3].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 88:
					{
       NeueZeile(ValueStack[ValueStack.Depth-9].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-8].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-7].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-6].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-5].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-4].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-3].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rules 89 and 90: AbschluszLVGruppe is a terminal-28 line, optionally followed by
				// a terminal-29 line. Both lines land in the group before it is closed.
				case 89:
					{
      NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 90:
					{
      NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
      NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rule 96, Anon@11 in Ausfuehrungsbeschreibung -> 33 Anon@11 Abe1. State 148
				// reduces it only when the next terminal is 34, that is, when Abe1 follows. It
				// opens the node and stores the 33-line.
				case 96:
					{ InitKnoten(TNode.Ausfuehrungsbeschreibung);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rule 97 closes the Ausfuehrungsbeschreibung after all its Abe2 sub-nodes.
				case 97:
					{ HochKnoten(); }
					break;
				// Rule 98, Anon@12 in Ausfuehrungsbeschreibung -> 34 Anon@12 X25 Abe4. A block
				// that starts directly with terminal 34 opens two levels at once: the
				// Ausfuehrungsbeschreibung, and an Unterknoten holding the 34-line.
				case 98:
					{ InitKnoten(TNode.Ausfuehrungsbeschreibung);
       InitKnoten(TNode.Unterknoten);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA);  }
					break;
				// Rule 99 therefore has to leave both levels.
				case 99:
					{ HochKnoten();
       HochKnoten(); }
					break;
				// Rule 100, a lone terminal 33. State 148 takes it whenever the next terminal is
				// not 34, for example an 18 or 38 line. It still builds the shape of a complete
				// block: the 33-line, then an Unterknoten with two fixed lines. It then closes
				// both levels, so the cursor is back where it started.
				case 100:
					{ fehler("Ausfuehrungsbeschreibung unvollstaendig: ZA25 erwartet");
       InitKnoten(TNode.Ausfuehrungsbeschreibung);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA);
       InitKnoten(TNode.Unterknoten);
       // These two fixed lines begin with 42 and 25. Neither begins with 00, so NeueZeile leaves
       // DaType unchanged.
       NeueZeile("42                                                                        000000");
       NeueZeile("25                                                                        000000");
       HochKnoten();
       HochKnoten(); }
					break;
				// Rule 103, Anon@13 in Abe2 -> 34 Anon@13 X25 Abe4. Each terminal-34 line opens
				// its own Unterknoten under the Ausfuehrungsbeschreibung. State 152 picks rule 103
				// when a terminal-23 line follows and rule 105 otherwise; both build the same
				// node.
				case 103:
					{ InitKnoten(TNode.Unterknoten);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rule 104 closes the Unterknoten opened by rule 103.
				case 104:
					{ HochKnoten(); }
					break;
				// Rule 105, Anon@14 in Abe2 -> 34 Anon@14 Abe4, is the variant without X25 lines;
				// rule 106 closes it.
				case 105:
					{ InitKnoten(TNode.Unterknoten);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 106:
					{ HochKnoten(); }
					break;
				// Rules 107 and 108 append each terminal-23 line of X25 to the cursor.
				case 107:
					{
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 108:
					{
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rule 110 appends each terminal-24 line of Abe4; rule 109 lets Abe4 be empty.
				case 110:
					{
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rules 116 and 117 append each terminal-40 line of X79 to the cursor. Inside
				// rules 121 and 127 the cursor is then the open STLBBauSchluessel node.
				case 116:
					{
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 117:
					{
      NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rule 119, Anon@15 in ZA79vor25multi -> 40 Anon@15 X79 Anon@16 X25. The first
				// terminal-40 line opens a hidden STLBBauSchluessel node, and the further 40-lines
				// of X79 follow it into that node.
				case 119:
					{ InitKnoten(TNode.STLBBauSchluessel);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rule 120, Anon@16, closes that node before the X25 lines, so those lines go to
				// the enclosing node.
				case 120:
					{ HochKnoten(); }
					break;
				// Rule 122, Anon@17 in ZA79vor25multi -> 40 Anon@17 X25. A single 40-line gets its
				// own STLBBauSchluessel node, which is closed at once. State 92 picks rule 119
				// when another 40 follows and rule 122 when a 23 follows.
				case 122:
					{ InitKnoten(TNode.STLBBauSchluessel);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); HochKnoten(); }
					break;
				// Rules 125 to 128 are the same pair for ZA79vor26multi, where X26 (terminal-24
				// lines) follows instead of X25. State 79 picks rule 125 when another 40-line
				// follows and rule 128 otherwise.
				case 125:
					{ InitKnoten(TNode.STLBBauSchluessel);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 126:
					{ HochKnoten(); }
					break;
				case 128:
					{ InitKnoten(TNode.STLBBauSchluessel);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); HochKnoten(); }
					break;
				// Rules 130 to 136 finish a BeschreibungsformenVonTeilleistungen. ATeil (rules 138
				// to 141) opened the node as Normalbeschreibung in every case, and the form that
				// matched now sets the final type before the cursor leaves. Rule 130 is ATeil
				// ZA79vor25multi X26 X27 BVT1.
				case 130:
					{ _aktuell.Type = TNode.LeitUndUnterbeschreibung;
	          HochKnoten(); }
					break;
				// Rule 131 is the same as rule 130 without BVT1.
				case 131:
					{ _aktuell.Type = TNode.Normalbeschreibung;
	          HochKnoten(); }
					break;
				// Rule 132 is ATeil X28 ZA79vor25multi X26 X27: the X28 line marks the repeated
				// form.
				case 132:
					{ _aktuell.Type = TNode.NormalbeschreibungWiederh;
	          HochKnoten(); }
					break;
				// Rule 133, Anon@21 in rule 134 (ATeil X28 Z27 Anon@21 X25 X26). A terminal-25
				// line directly after X28 is reported, but parsing continues. That line has
				// already been stored by rule 150.
				case 133:
					{ fehler("ZA28 vor ZA 27. Die Informationen werden trotz des Fehlers verarbeitet.");}
					break;
				// Rule 134 sets the same type as rule 132 for that out-of-order form.
				case 134:
					{ _aktuell.Type = TNode.NormalbeschreibungWiederh;
	          HochKnoten(); }
					break;
				// Rule 135 is rule 132 with BVT2 after X27, and it gives the repeated lead-and-sub
				// type.
				case 135:
					{ _aktuell.Type = TNode.LeitUndUnterbeschreibungWiederh;
	          HochKnoten(); }
					break;
				// Rule 136, ATeil alone, keeps the Normalbeschreibung type. State 68 reduces it
				// when the next terminal is none of 1, 23, 40 or 26.
				case 136:
					{ _aktuell.Type = TNode.Normalbeschreibung;
	          HochKnoten(); }
					break;
				// Rule 137, ATeil followed by terminal 1, removes the node that ATeil opened and
				// reports the error. No yyerrok follows here.
				case 137:
					{ LoeschKnoten();
	          fehler("Beschreibungsformen von Teilleistungen (ZA25 oder ZA28 erwartet)"); }
					break;
				// Rule 138, Anon@22 in ATeil -> 19 Anon@22 X23 X30 X27, opens the node and stores
				// the terminal-19 line. State 122 reduces it when the next terminal is not 20.
				case 138:
					{ InitKnoten(TNode.Normalbeschreibung);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rule 140, Anon@23 in ATeil -> 19 20 Anon@23 X23 X30 X27, stores both the 19-line
				// (Depth-2) and the 20-line (Depth-1). The 20-line stays stored even when the
				// warning below is issued.
				case 140:
					{ InitKnoten(TNode.Normalbeschreibung);
       NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA);
       // DaType holds the value of the most recent 00 line that set it; only 82 suppresses the
       // warning. If no such line was seen, it keeps whatever value GAEB90RootNode starts with.
       if(_baum.DaType != 82)
			 	     formaterr("Unzulaessige Zeilenart ZA22 ignoriert"); }
					break;
				// Rule 142, X28 -> 26, appends the line to the open Beschreibungsformen node.
				case 142:
					{ NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rules 144 and 145: X23 is one optional line of terminal 21 or 22, and rule 143
				// allows none.
				case 144:
					{ NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 145:
					{ NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rule 147: X30 is one optional terminal-27 line.
				case 147:
					{ NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rule 149, X27 -> X27 25, wraps each terminal-25 line in its own TeilmengeAusZA27
				// node. Three such lines give three sibling nodes with one line each.
				case 149:
					{ InitKnoten(TNode.TeilmengeAusZA27);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA);
       HochKnoten();}
					break;
				// Rule 150, Z27 -> 25, wraps the single line of rule 134 the same way.
				case 150:
					{ InitKnoten(TNode.TeilmengeAusZA27);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA);
       HochKnoten();}
					break;
				// Rule 152 appends each terminal-24 line of X26; rule 151 lets X26 be empty.
				case 152:
					{ NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rule 153, IBVT123 -> 22. Each sub-description in BVT1 or BVT2 becomes an
				// Unterknoten under the Beschreibungsformen node, beginning with its 22-line.
				case 153:
					{ InitKnoten(TNode.Unterknoten);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA);  }
					break;
				// Rule 156, LBVT1 -> IBVT123 ZA79vor25multi ZA79vor26multi, closes that
				// Unterknoten.
				case 156:
					{ HochKnoten(); }
					break;
				// Rule 157, IBVT123 followed by terminal 1, drops the Unterknoten just opened and
				// then reports the error.
				case 157:
					{ LoeschKnoten();
                                            fehler("Unterknoten einer Teilleistung (ZA25 erwartet)"); }
					break;
				// Rule 160, Anon@24 in LBVT2 -> IBVT123 26 Anon@24 ZA79vor25multi X26, stores the
				// terminal-26 line in the Unterknoten.
				case 160:
					{ NeueZeile(ValueStack[ValueStack.Depth-1].ZA);  }
					break;
				// Rule 161 closes the LBVT2 Unterknoten.
				case 161:
					{ HochKnoten(); }
					break;
				// Rule 162 is the BVT2 counterpart of rule 157.
				case 162:
					{ LoeschKnoten();
                                            fehler("Unterknoten einer Teilleistung (ZA28 erwartet)"); }
					break;
				// Rules 170, 171 and 172 are the Los forms. Each one ends with a terminal-30 line,
				// which is stored inside the Los node before the cursor leaves it.
				case 170:
					{ NeueZeile(ValueStack[ValueStack.Depth-1].ZA);
       HochKnoten(); }
					break;
				case 171:
					{ NeueZeile(ValueStack[ValueStack.Depth-1].ZA);
       HochKnoten(); }
					break;
				case 172:
					{ NeueZeile(ValueStack[ValueStack.Depth-1].ZA);
       HochKnoten(); }
					break;
				// Rule 173, Anon@25 in Los -> ILos 1 Anon@25 30, reports the error and removes the
				// Los node at once.
				case 173:
					{ fehler("Los (Hinweistext ZA20 oder Ausfuehrungsbeschreibung ZA41 erwartet)");
                                            LoeschKnoten(); }
					break;
				// Rule 174 then needs the terminal-30 line, which is not stored, and calls
				// yyerrok.
				case 174:
					{ yyerrok(); }
					break;
				// Rule 175, ILos -> 15, opens the Los node with its terminal-15 line.
				case 175:
					{ InitKnoten(TNode.Los);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rules 187, 188, 189 and 191 are the BeginnLV forms. B01 (rule 208) opened the
				// hidden BeginnLV node, and each form closes it. Rule 187 has both X02 and X03.
				case 187:
					{ HochKnoten(); }
					break;
				// Rule 188 has no X02 and passes without a warning.
				case 188:
					{ HochKnoten(); }
					break;
				// Rule 189 has no X03 (the terminal-9 line) and reports that.
				case 189:
					{ formaterr("Beginn Leistungsverzeichnis / Zeilenart 3 fehlt"); HochKnoten();}
					break;
				// Rule 190, Anon@26 in rule 191, stores the terminal-10 line.
				case 190:
					{ NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rule 191 contains that terminal-10 line. Unless DaType is 83, 85 or 86 it is
				// reported, but it stays stored. Example: with DaType 84 the warning is issued;
				// with 85 it is not.
				case 191:
					{ if(_baum.DaType != 83 && _baum.DaType != 85 && _baum.DaType != 86 )
			 formaterr("Beginn Leistungsverzeichnis / Zeilenart 4 enthalten");
      HochKnoten(); }
					break;
				// Rules 193, 195 and 197: X06, X07 and X08 are each one optional line, of terminal
				// 12, 13 and 14 respectively.
				case 193:
					{ NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 195:
					{ NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 197:
					{ NeueZeile(ValueStack[ValueStack.Depth-1].ZA);}
					break;
				// Rule 198, X03 -> 9, stores the line that rule 189 reports as missing.
				case 198:
					{ NeueZeile(ValueStack[ValueStack.Depth-1].ZA);}
					break;
				// Rules 199 to 207 are X02 with one to nine terminal-8 lines, appended oldest
				// first.
				case 199:
					{ NeueZeile(ValueStack[ValueStack.Depth-1].ZA);}
					break;
				case 200:
					{ NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 201:
					{ NeueZeile(ValueStack[ValueStack.Depth-3].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 202:
					{ NeueZeile(ValueStack[ValueStack.Depth-4].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-3].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 203:
					{ NeueZeile(ValueStack[ValueStack.Depth-5].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-4].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-3].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA);  }
					break;
				case 204:
					{ NeueZeile(ValueStack[ValueStack.Depth-6].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-5].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-4].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-3].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 205:
					{ NeueZeile(ValueStack[ValueStack.Depth-7].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-6].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-5].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-4].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-3].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA);  }
					break;
				case 206:
					{ NeueZeile(ValueStack[ValueStack.Depth-8].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-7].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-6].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-5].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-4].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-3].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 207:
					{ NeueZeile(ValueStack[ValueStack.Depth-9].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-8].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-7].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-6].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-5].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-4].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-3].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rule 208, B01 -> 6 7, opens the hidden BeginnLV node and stores both lines in
				// order. State 3 shifts the 6, and state 287 requires the 7 next.
				case 208:
					{ InitKnoten(TNode.BeginnLV);
      NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
      NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rule 209, EndeLV -> 38, builds a one-line hidden node: it is opened, filled and
				// closed in one step.
				case 209:
					{ InitKnoten(TNode.EndeLV);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA);
       HochKnoten();}
					break;
				// Rule 210, Anon@27 in Hinweistext -> IHW 24 Anon@27 HW1, stores the first
				// terminal-24 line.
				case 210:
					{ NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rule 211 closes the Hinweistext after all its terminal-24 lines (rule 219).
				case 211:
					{ HochKnoten(); }
					break;
				// Rule 212, IHW alone, when the next terminal is neither 24 nor 1 (state 136). A
				// Hinweistext without any terminal-24 line is removed together with its 18-line,
				// and then reported.
				case 212:
					{ LoeschKnoten();
       fehler("Leerer Hinweistext (ZA26 erwartet)");  }
					break;
				// Rule 213, IHW followed by terminal 1, removes the node and reports the error.
				case 213:
					{ LoeschKnoten();
       fehler("Hinweistext (ZA26 erwartet)"); }
					break;
				// Rule 214, IHW -> 18, opens a Hinweistext with its terminal-18 line. State 142
				// picks it when the next terminal is none of 23, 25 or 40.
				case 214:
					{ InitKnoten(TNode.Hinweistext);
       NeueZeile(ValueStack[ValueStack.Depth-1].ZA);}
					break;
				// Rule 215, IHW -> 18 23: only the 18-line (Depth-2) is stored, and the 23-line is
				// dropped after the warning.
				case 215:
					{ formaterr("Unzulaessige Zeilenart ZA25 im Hinweistext ignoriert");
                                           InitKnoten(TNode.Hinweistext);
                                           NeueZeile(ValueStack[ValueStack.Depth-2].ZA); }
					break;
				// Rule 216, IHW -> 18 25 X27: Depth-3 reaches back past the 25 and X27 entries to
				// the 18-line, the only line this action stores.
				case 216:
					{ formaterr("Unzulaessige Zeilenart ZA27 im Hinweistext ignoriert");
                                           InitKnoten(TNode.Hinweistext);
                                           NeueZeile(ValueStack[ValueStack.Depth-3].ZA); }
					break;
				// Rule 217, IHW -> 18 X79: Depth-2 is the 18-line, and this action stores only
				// that line.
				case 217:
					{ formaterr("Unzulaessige Zeilenart ZA79 im Hinweistext ignoriert");
                                           InitKnoten(TNode.Hinweistext);
                                           NeueZeile(ValueStack[ValueStack.Depth-2].ZA); }
					break;
				// Rule 219 appends each further terminal-24 line; rule 218 lets HW1 be empty.
				case 219:
					{ NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				// Rule 220, LosGruppen -> ILosG LosGruppen2, closes the Losgruppe node.
				case 220:
					{ HochKnoten(); }
					break;
				// Rule 221, Anon@28 in LosGruppen -> ILosG 1 Anon@28 32, removes the Losgruppe
				// node and reports the error.
				case 221:
					{ LoeschKnoten();
                                            fehler("Losgruppe (ZA34 erwartet)");}
					break;
				// Rule 222 then consumes the terminal-32 line without storing it.
				case 222:
					{ yyerrok(); }
					break;
				// Rule 223, the empty ILosG. State 47 reduces it when the next terminal is 31, so
				// the node is open before the first 31/32 pair.
				case 223:
					{ InitKnoten(TNode.Losgruppe); }
					break;
				// Rules 224 and 225 append each 31/32 pair in order, Depth-2 before Depth-1.
				case 224:
					{ NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
      NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
				case 225:
					{ NeueZeile(ValueStack[ValueStack.Depth-2].ZA);
      NeueZeile(ValueStack[ValueStack.Depth-1].ZA); }
					break;
      }
    }

    /// <summary>
    /// Names a terminal for messages from the engine. The lookup order is the alias map if present,
    /// then the Gaeb90Token member name, then the code read as a character.
    /// </summary>
    protected override string TerminalToString(int terminal)
    {
      if (aliasses != null && aliasses.ContainsKey(terminal))
      {
        return aliasses[terminal];
      }
      else if (((Gaeb90Token)terminal).ToString() != terminal.ToString(System.Globalization.CultureInfo.InvariantCulture))
      {
        // Enum.ToString returns the decimal digits for a value with no named member. If the two
        // strings differ, the code has a member name and that name is returned; otherwise the code
        // falls through.
        return ((Gaeb90Token)terminal).ToString();
      }

      // Any remaining code is treated as a character and formatted by the base class's
      // CharToString.
      return CharToString((char)terminal);
    }

    #region Parser tables

    /// <summary>
    /// Optional display names per terminal code. While it is null, TerminalToString goes straight
    /// to the enum name.
    /// </summary>
    static System.Collections.Generic.Dictionary<int, string> aliasses;
    /// <summary>
    /// Indexed by rule number, which is also the action number DoAction receives; slot 0 stays
    /// empty.
    /// </summary>
    static QUT.Gppg.Rule[] rules;
    static QUT.Gppg.State[] states;
    /// <summary>
    /// Nonterminal code -n in the tables names nonTerms[n-1]; for example, -1 is dateiformat and -2
    /// is $accept.
    /// </summary>
    static string[] nonTerms;

    /// <summary>
    /// Fills the tables once, before the first instance is used. A State takes an int[] of
    /// (terminal, action) pairs, where a positive action shifts to that state and a negative one
    /// reduces by that rule. A single int is a default reduction made without checking the
    /// terminal. The optional second array holds (nonterminal, next state) pairs used after a
    /// reduction.
    /// </summary>
    static Gaeb90Parser(){
      // 226 slots hold rules 1 to 225; 289 states are numbered 0 to 288.
      rules = new QUT.Gppg.Rule[226];
      states = new QUT.Gppg.State[289];
      nonTerms = new string[] {"dateiformat", "$accept", "VertrglRegelX", "BeginnLV", 
          "OptionalMitte", "Lohnaenderung", "EndeLV", "VertrglRegel", 
          "IVR", "VertrglRegelY", "VR1", "Anon@1", "Anon@2", "VR2", 
          "Anon@3", "IVN", "VRN1", "Anon@4", "Anon@5", "VRN2", 
          "Anon@6", "La2", "ILA2", "Anon@7", "La46", "Anon@8", 
          "Anon@9", "OM1", "Los", "OMA", "LVGruppe", "OMB", 
          "BeschreibungsformenVonTeilleistungen", "OMC", "OMD", "MitteOben", "Mitte", 
          "FolgeVonBeschreibungen", "Hinweistext", "Ausfuehrungsbeschreibung", "ILVG", 
          "EinleitungLVGruppe", "LVGX1", "LVGX3A", "AbschluszLVGruppe", 
          "LVGX2", "Anon@10", "LVGX3", "LVGruppeMitte3", "Mitte2", 
          "Anon@11", "Abe1", "Anon@12", "X25", "Abe4", "Abe2", "Anon@13", 
          "Anon@14", "FolgeVonBeschreibungen2", "X79", "ZA79vor25multi", 
          "Anon@15", "Anon@16", "Anon@17", "ZA79vor26multi", "X26", 
          "Anon@18", "Anon@19", "Anon@20", "ATeil", "X27", "BVT1", 
          "X28", "Z27", "Anon@21", "BVT2", "Anon@22", "X23", "X30", 
          "Anon@23", "IBVT123", "LBVT1", "LBVT2", "Anon@24", "Mo1", 
          "LosGruppen", "Mo2", "ILos", "LosA", "LosB", "Los1", 
          "Anon@25", "Los2", "B01", "X02", "X03", "X06", "X07", 
          "X08", "Anon@26", "IHW", "Anon@27", "HW1", "ILosG", 
          "LosGruppen2", "Anon@28"};
      // Example: state 0 reduces by rule 3 (empty VertrglRegelX) on terminal 6, and by rule 5
      // (IVR, which opens the VertraglRegel node) on terminal 3 or 1. After reducing dateiformat,
      // VertrglRegelX or IVR it moves to state 1, 3 or 220.
      states[0] = new QUT.Gppg.State(new int[]{6,-3,3,-5,1,-5},new int[]{-1,1,-3,3,-9,220});
      states[1] = new QUT.Gppg.State(new int[]{2,2});
      // State 2 reduces by rule 1, the augmented rule $accept -> dateiformat 2; reducing it ends
      // the parse successfully.
      states[2] = new QUT.Gppg.State(-1);
      // State 3 expects BeginnLV: terminal 6 shifts to state 287, which then requires terminal 7.
      states[3] = new QUT.Gppg.State(new int[]{6,287},new int[]{-4,4,-94,256});
      states[4] = new QUT.Gppg.State(new int[]{18,142,33,148,34,160,15,-58,16,-58,19,-58},new int[]{-5,5,-28,42,-35,250,-39,254,-101,136,-40,255});
      states[5] = new QUT.Gppg.State(-26,new int[]{-6,6});
      states[6] = new QUT.Gppg.State(new int[]{38,22,35,-34,37,-34,1,-34},new int[]{-7,7,-22,21,-23,23});
      states[7] = new QUT.Gppg.State(new int[]{2,-16,3,-19},new int[]{-8,8,-16,9});
      states[8] = new QUT.Gppg.State(-2);
      // The temp_ arrays are plain locals holding the same kind of pairs, and they are passed
      // exactly like the inline arrays.
      int[] temp_18 = new int[]{3,18};
      states[9] = new QUT.Gppg.State(temp_18,new int[]{-17,10});
      states[10] = new QUT.Gppg.State(new int[]{5,11,3,13});
      states[11] = new QUT.Gppg.State(-17,new int[]{-18,12});
      states[12] = new QUT.Gppg.State(-18);
      states[13] = new QUT.Gppg.State(-22,new int[]{-21,14});
      int[] temp_23 = new int[]{4,17};
      states[14] = new QUT.Gppg.State(temp_23,new int[]{-20,15});
      states[15] = new QUT.Gppg.State(new int[]{4,16,5,-23,3,-23});
      states[16] = new QUT.Gppg.State(-25);
      states[17] = new QUT.Gppg.State(-24);
      states[18] = new QUT.Gppg.State(-20,new int[]{-19,19});
      int[] temp_27 = new int[]{4,17};
      states[19] = new QUT.Gppg.State(temp_27,new int[]{-20,20});
      states[20] = new QUT.Gppg.State(new int[]{4,16,5,-21,3,-21});
      states[21] = new QUT.Gppg.State(-27);
      states[22] = new QUT.Gppg.State(-209);
      states[23] = new QUT.Gppg.State(new int[]{35,24,37,36,1,39});
      states[24] = new QUT.Gppg.State(-28,new int[]{-24,25});
      int[] temp_32 = new int[]{36,27};
      states[25] = new QUT.Gppg.State(temp_32,new int[]{-25,26});
      states[26] = new QUT.Gppg.State(-29);
      states[27] = new QUT.Gppg.State(new int[]{36,28,38,-35,35,-35,37,-35,1,-35});
      states[28] = new QUT.Gppg.State(new int[]{36,29,38,-36,35,-36,37,-36,1,-36});
      states[29] = new QUT.Gppg.State(new int[]{36,30,38,-37,35,-37,37,-37,1,-37});
      states[30] = new QUT.Gppg.State(new int[]{36,31,38,-38,35,-38,37,-38,1,-38});
      states[31] = new QUT.Gppg.State(new int[]{36,32,38,-39,35,-39,37,-39,1,-39});
      states[32] = new QUT.Gppg.State(new int[]{36,33,38,-40,35,-40,37,-40,1,-40});
      states[33] = new QUT.Gppg.State(new int[]{36,34,38,-41,35,-41,37,-41,1,-41});
      states[34] = new QUT.Gppg.State(new int[]{36,35,38,-42,35,-42,37,-42,1,-42});
      // State 35 is reached after nine terminal-36 lines and reduces rule 43 unconditionally.
      states[35] = new QUT.Gppg.State(-43);
      states[36] = new QUT.Gppg.State(-30,new int[]{-26,37});
      int[] temp_49 = new int[]{36,27};
      states[37] = new QUT.Gppg.State(temp_49,new int[]{-25,38});
      states[38] = new QUT.Gppg.State(-31);
      states[39] = new QUT.Gppg.State(-32,new int[]{-27,40});
      states[40] = new QUT.Gppg.State(new int[]{36,41});
      states[41] = new QUT.Gppg.State(-33);
      states[42] = new QUT.Gppg.State(new int[]{15,216,16,188,19,122},new int[]{-29,43,-31,237,-33,246,-88,60,-41,171,-70,68});
      states[43] = new QUT.Gppg.State(new int[]{15,-3,18,-3,33,-3,34,-3,38,-3,35,-3,37,-3,1,-3,3,-5},new int[]{-3,44,-9,220});
      states[44] = new QUT.Gppg.State(new int[]{15,216,18,142,33,148,34,160,38,-48,35,-48,37,-48,1,-48},new int[]{-30,45,-36,46,-85,47,-87,219,-29,59,-88,60,-39,217,-101,136,-40,218});
      states[45] = new QUT.Gppg.State(-44);
      states[46] = new QUT.Gppg.State(-49);
      states[47] = new QUT.Gppg.State(new int[]{15,216,18,142,33,148,34,160,38,-164,35,-164,37,-164,1,-164,31,-223},new int[]{-86,48,-87,49,-104,50,-29,59,-88,60,-39,217,-101,136,-40,218});
      states[48] = new QUT.Gppg.State(-163);
      states[49] = new QUT.Gppg.State(-166);
      states[50] = new QUT.Gppg.State(new int[]{1,54,31,57},new int[]{-105,51});
      states[51] = new QUT.Gppg.State(new int[]{31,52,38,-220,35,-220,37,-220,1,-220});
      states[52] = new QUT.Gppg.State(new int[]{32,53});
      states[53] = new QUT.Gppg.State(-225);
      states[54] = new QUT.Gppg.State(-221,new int[]{-106,55});
      states[55] = new QUT.Gppg.State(new int[]{32,56});
      states[56] = new QUT.Gppg.State(-222);
      states[57] = new QUT.Gppg.State(new int[]{32,58});
      states[58] = new QUT.Gppg.State(-224);
      states[59] = new QUT.Gppg.State(-167);
      states[60] = new QUT.Gppg.State(new int[]{1,210,18,142,33,148,34,160,30,-178,19,-178,16,-178},new int[]{-89,61,-39,213,-101,136,-40,215});
      states[61] = new QUT.Gppg.State(new int[]{30,209,19,122,16,188},new int[]{-33,62,-31,165,-70,68,-41,171});
      states[62] = new QUT.Gppg.State(new int[]{19,122,18,142,33,148,34,160,30,-176},new int[]{-90,63,-38,65,-59,164,-33,67,-70,68,-39,135,-101,136,-40,147});
      states[63] = new QUT.Gppg.State(new int[]{30,64});
      states[64] = new QUT.Gppg.State(-170);
      states[65] = new QUT.Gppg.State(new int[]{19,122,18,142,33,148,34,160,30,-177},new int[]{-59,66,-33,67,-70,68,-39,135,-101,136,-40,147});
      states[66] = new QUT.Gppg.State(-112);
      states[67] = new QUT.Gppg.State(-113);
      states[68] = new QUT.Gppg.State(new int[]{1,120,23,91,40,92,26,121,19,-136,18,-136,33,-136,34,-136,3,-136,38,-136,35,-136,37,-136,30,-136,28,-136},new int[]{-61,69,-73,102,-54,89});
      states[69] = new QUT.Gppg.State(-151,new int[]{-66,70});
      states[70] = new QUT.Gppg.State(new int[]{24,78,25,-148,22,-148,19,-148,18,-148,33,-148,34,-148,3,-148,1,-148,38,-148,35,-148,37,-148,30,-148,28,-148},new int[]{-71,71});
      states[71] = new QUT.Gppg.State(new int[]{25,100,22,99,19,-131,18,-131,33,-131,34,-131,3,-131,1,-131,38,-131,35,-131,37,-131,30,-131,28,-131},new int[]{-72,72,-82,101,-81,74});
      states[72] = new QUT.Gppg.State(new int[]{22,99,19,-130,18,-130,33,-130,34,-130,3,-130,1,-130,38,-130,35,-130,37,-130,30,-130,28,-130},new int[]{-82,73,-81,74});
      states[73] = new QUT.Gppg.State(-155);
      states[74] = new QUT.Gppg.State(new int[]{1,88,23,91,40,92},new int[]{-61,75,-54,89});
      states[75] = new QUT.Gppg.State(new int[]{40,79,24,-151,22,-151,19,-151,18,-151,33,-151,34,-151,3,-151,1,-151,38,-151,35,-151,37,-151,30,-151,28,-151},new int[]{-65,76,-66,77});
      states[76] = new QUT.Gppg.State(-156);
      states[77] = new QUT.Gppg.State(new int[]{24,78,22,-124,19,-124,18,-124,33,-124,34,-124,3,-124,1,-124,38,-124,35,-124,37,-124,30,-124,28,-124});
      states[78] = new QUT.Gppg.State(-152);
      states[79] = new QUT.Gppg.State(new int[]{40,-125,24,-128,22,-128,19,-128,18,-128,33,-128,34,-128,3,-128,1,-128,38,-128,35,-128,37,-128,30,-128,28,-128},new int[]{-67,80,-69,86});
      int[] temp_80 = new int[]{40,85};
      states[80] = new QUT.Gppg.State(temp_80,new int[]{-60,81});
      states[81] = new QUT.Gppg.State(new int[]{40,84,24,-126,22,-126,19,-126,18,-126,33,-126,34,-126,3,-126,1,-126,38,-126,35,-126,37,-126,30,-126,28,-126},new int[]{-68,82});
      states[82] = new QUT.Gppg.State(-151,new int[]{-66,83});
      states[83] = new QUT.Gppg.State(new int[]{24,78,22,-127,19,-127,18,-127,33,-127,34,-127,3,-127,1,-127,38,-127,35,-127,37,-127,30,-127,28,-127});
      states[84] = new QUT.Gppg.State(-117);
      states[85] = new QUT.Gppg.State(-116);
      states[86] = new QUT.Gppg.State(-151,new int[]{-66,87});
      states[87] = new QUT.Gppg.State(new int[]{24,78,22,-129,19,-129,18,-129,33,-129,34,-129,3,-129,1,-129,38,-129,35,-129,37,-129,30,-129,28,-129});
      states[88] = new QUT.Gppg.State(-157);
      states[89] = new QUT.Gppg.State(new int[]{23,90,24,-118,25,-118,22,-118,19,-118,18,-118,33,-118,34,-118,3,-118,1,-118,38,-118,35,-118,37,-118,30,-118,28,-118,40,-118});
      states[90] = new QUT.Gppg.State(-108);
      states[91] = new QUT.Gppg.State(-107);
      states[92] = new QUT.Gppg.State(new int[]{40,-119,23,-122},new int[]{-62,93,-64,97});
      int[] temp_93 = new int[]{40,85};
      states[93] = new QUT.Gppg.State(temp_93,new int[]{-60,94});
      states[94] = new QUT.Gppg.State(new int[]{40,84,23,-120},new int[]{-63,95});
      int[] temp_95 = new int[]{23,91};
      states[95] = new QUT.Gppg.State(temp_95,new int[]{-54,96});
      states[96] = new QUT.Gppg.State(new int[]{23,90,24,-121,25,-121,22,-121,19,-121,18,-121,33,-121,34,-121,3,-121,1,-121,38,-121,35,-121,37,-121,30,-121,28,-121,40,-121});
      int[] temp_97 = new int[]{23,91};
      states[97] = new QUT.Gppg.State(temp_97,new int[]{-54,98});
      states[98] = new QUT.Gppg.State(new int[]{23,90,24,-123,25,-123,22,-123,19,-123,18,-123,33,-123,34,-123,3,-123,1,-123,38,-123,35,-123,37,-123,30,-123,28,-123,40,-123});
      states[99] = new QUT.Gppg.State(-153);
      states[100] = new QUT.Gppg.State(-149);
      states[101] = new QUT.Gppg.State(-154);
      states[102] = new QUT.Gppg.State(new int[]{23,91,40,92,25,119},new int[]{-61,103,-74,115,-54,89});
      states[103] = new QUT.Gppg.State(-151,new int[]{-66,104});
      states[104] = new QUT.Gppg.State(new int[]{24,78,25,-148,22,-148,19,-148,18,-148,33,-148,34,-148,3,-148,1,-148,38,-148,35,-148,37,-148,30,-148,28,-148},new int[]{-71,105});
      states[105] = new QUT.Gppg.State(new int[]{25,100,22,99,19,-132,18,-132,33,-132,34,-132,3,-132,1,-132,38,-132,35,-132,37,-132,30,-132,28,-132},new int[]{-76,106,-83,114,-81,108});
      states[106] = new QUT.Gppg.State(new int[]{22,99,19,-135,18,-135,33,-135,34,-135,3,-135,1,-135,38,-135,35,-135,37,-135,30,-135,28,-135},new int[]{-83,107,-81,108});
      states[107] = new QUT.Gppg.State(-159);
      states[108] = new QUT.Gppg.State(new int[]{26,109,1,113});
      states[109] = new QUT.Gppg.State(-160,new int[]{-84,110});
      states[110] = new QUT.Gppg.State(new int[]{23,91,40,92},new int[]{-61,111,-54,89});
      states[111] = new QUT.Gppg.State(-151,new int[]{-66,112});
      states[112] = new QUT.Gppg.State(new int[]{24,78,22,-161,19,-161,18,-161,33,-161,34,-161,3,-161,1,-161,38,-161,35,-161,37,-161,30,-161,28,-161});
      states[113] = new QUT.Gppg.State(-162);
      states[114] = new QUT.Gppg.State(-158);
      states[115] = new QUT.Gppg.State(-133,new int[]{-75,116});
      int[] temp_116 = new int[]{23,91};
      states[116] = new QUT.Gppg.State(temp_116,new int[]{-54,117});
      states[117] = new QUT.Gppg.State(new int[]{23,90,24,-151,19,-151,18,-151,33,-151,34,-151,3,-151,1,-151,38,-151,35,-151,37,-151,30,-151,28,-151},new int[]{-66,118});
      states[118] = new QUT.Gppg.State(new int[]{24,78,19,-134,18,-134,33,-134,34,-134,3,-134,1,-134,38,-134,35,-134,37,-134,30,-134,28,-134});
      states[119] = new QUT.Gppg.State(-150);
      states[120] = new QUT.Gppg.State(-137);
      states[121] = new QUT.Gppg.State(-142);
      states[122] = new QUT.Gppg.State(new int[]{20,130,21,-138,22,-138,27,-138,25,-138,1,-138,23,-138,40,-138,26,-138,19,-138,18,-138,33,-138,34,-138,3,-138,38,-138,35,-138,37,-138,30,-138,28,-138},new int[]{-77,123});
      states[123] = new QUT.Gppg.State(new int[]{21,128,22,129,27,-143,25,-143,1,-143,23,-143,40,-143,26,-143,19,-143,18,-143,33,-143,34,-143,3,-143,38,-143,35,-143,37,-143,30,-143,28,-143},new int[]{-78,124});
      states[124] = new QUT.Gppg.State(new int[]{27,127,25,-146,1,-146,23,-146,40,-146,26,-146,19,-146,18,-146,33,-146,34,-146,3,-146,38,-146,35,-146,37,-146,30,-146,28,-146},new int[]{-79,125});
      states[125] = new QUT.Gppg.State(-148,new int[]{-71,126});
      states[126] = new QUT.Gppg.State(new int[]{25,100,1,-139,23,-139,40,-139,26,-139,19,-139,18,-139,33,-139,34,-139,3,-139,38,-139,35,-139,37,-139,30,-139,28,-139});
      states[127] = new QUT.Gppg.State(-147);
      states[128] = new QUT.Gppg.State(-144);
      states[129] = new QUT.Gppg.State(-145);
      states[130] = new QUT.Gppg.State(-140,new int[]{-80,131});
      states[131] = new QUT.Gppg.State(new int[]{21,128,22,129,27,-143,25,-143,1,-143,23,-143,40,-143,26,-143,19,-143,18,-143,33,-143,34,-143,3,-143,38,-143,35,-143,37,-143,30,-143,28,-143},new int[]{-78,132});
      states[132] = new QUT.Gppg.State(new int[]{27,127,25,-146,1,-146,23,-146,40,-146,26,-146,19,-146,18,-146,33,-146,34,-146,3,-146,38,-146,35,-146,37,-146,30,-146,28,-146},new int[]{-79,133});
      states[133] = new QUT.Gppg.State(-148,new int[]{-71,134});
      states[134] = new QUT.Gppg.State(new int[]{25,100,1,-141,23,-141,40,-141,26,-141,19,-141,18,-141,33,-141,34,-141,3,-141,38,-141,35,-141,37,-141,30,-141,28,-141});
      states[135] = new QUT.Gppg.State(-114);
      states[136] = new QUT.Gppg.State(new int[]{24,137,1,141,18,-212,33,-212,34,-212,3,-212,38,-212,35,-212,37,-212,15,-212,16,-212,19,-212,31,-212,30,-212,28,-212});
      states[137] = new QUT.Gppg.State(-210,new int[]{-102,138});
      states[138] = new QUT.Gppg.State(-218,new int[]{-103,139});
      states[139] = new QUT.Gppg.State(new int[]{24,140,18,-211,33,-211,34,-211,3,-211,1,-211,38,-211,35,-211,37,-211,15,-211,16,-211,19,-211,31,-211,30,-211,28,-211});
      states[140] = new QUT.Gppg.State(-219);
      states[141] = new QUT.Gppg.State(-213);
      states[142] = new QUT.Gppg.State(new int[]{23,143,25,144,40,85,24,-214,1,-214,18,-214,33,-214,34,-214,3,-214,38,-214,35,-214,37,-214,15,-214,16,-214,19,-214,31,-214,30,-214,28,-214},new int[]{-60,146});
      states[143] = new QUT.Gppg.State(-215);
      int[] temp_144 = new int[]{-71,145};
      states[144] = new QUT.Gppg.State(-148,temp_144);
      states[145] = new QUT.Gppg.State(new int[]{25,100,24,-216,1,-216,18,-216,33,-216,34,-216,3,-216,38,-216,35,-216,37,-216,15,-216,16,-216,19,-216,31,-216,30,-216,28,-216});
      states[146] = new QUT.Gppg.State(new int[]{40,84,24,-217,1,-217,18,-217,33,-217,34,-217,3,-217,38,-217,35,-217,37,-217,15,-217,16,-217,19,-217,31,-217,30,-217,28,-217});
      states[147] = new QUT.Gppg.State(-115);
      // State 148 comes after a terminal-33 line. A following 34 selects rule 96 (a full
      // Ausfuehrungsbeschreibung); each of the other listed terminals selects rule 100 (the
      // lone-33 repair).
      int[] temp_148 = new int[]{18,-100,33,-100,34,-96,3,-100,1,-100,38,-100,35,-100,37,-100,15,-100,16,-100,19,-100,31,-100,30,-100,28,-100};
      int[] temp_149 = new int[]{-51,149};
      states[148] = new QUT.Gppg.State(temp_148,temp_149);
      int[] temp_150 = new int[]{34,152};
      states[149] = new QUT.Gppg.State(temp_150,new int[]{-52,150,-56,159});
      int[] temp_151 = new int[]{34,152,18,-97,33,-97,3,-97,1,-97,38,-97,35,-97,37,-97,15,-97,16,-97,19,-97,31,-97,30,-97,28,-97};
      int[] temp_152 = new int[]{-56,151};
      states[150] = new QUT.Gppg.State(temp_151,temp_152);
      states[151] = new QUT.Gppg.State(-102);
      states[152] = new QUT.Gppg.State(new int[]{23,-103,24,-105,34,-105,18,-105,33,-105,3,-105,1,-105,38,-105,35,-105,37,-105,15,-105,16,-105,19,-105,31,-105,30,-105,28,-105},new int[]{-57,153,-58,157});
      int[] temp_153 = new int[]{23,91};
      int[] temp_154 = new int[]{-54,154};
      states[153] = new QUT.Gppg.State(temp_153,temp_154);
      int[] temp_155 = new int[]{23,90,24,-109,34,-109,18,-109,33,-109,3,-109,1,-109,38,-109,35,-109,37,-109,15,-109,16,-109,19,-109,31,-109,30,-109,28,-109};
      int[] temp_156 = new int[]{-55,155};
      states[154] = new QUT.Gppg.State(temp_155,temp_156);
      states[155] = new QUT.Gppg.State(new int[]{24,156,34,-104,18,-104,33,-104,3,-104,1,-104,38,-104,35,-104,37,-104,15,-104,16,-104,19,-104,31,-104,30,-104,28,-104});
      states[156] = new QUT.Gppg.State(-110);
      int[] temp_157 = new int[]{-55,158};
      states[157] = new QUT.Gppg.State(-109,temp_157);
      states[158] = new QUT.Gppg.State(new int[]{24,156,34,-106,18,-106,33,-106,3,-106,1,-106,38,-106,35,-106,37,-106,15,-106,16,-106,19,-106,31,-106,30,-106,28,-106});
      states[159] = new QUT.Gppg.State(-101);
      int[] temp_158 = new int[]{-53,161};
      states[160] = new QUT.Gppg.State(-98,temp_158);
      int[] temp_159 = new int[]{23,91};
      int[] temp_160 = new int[]{-54,162};
      states[161] = new QUT.Gppg.State(temp_159,temp_160);
      int[] temp_161 = new int[]{23,90,24,-109,18,-109,33,-109,34,-109,3,-109,1,-109,38,-109,35,-109,37,-109,15,-109,16,-109,19,-109,31,-109,30,-109,28,-109};
      int[] temp_162 = new int[]{-55,163};
      states[162] = new QUT.Gppg.State(temp_161,temp_162);
      states[163] = new QUT.Gppg.State(new int[]{24,156,18,-99,33,-99,34,-99,3,-99,1,-99,38,-99,35,-99,37,-99,15,-99,16,-99,19,-99,31,-99,30,-99,28,-99});
      states[164] = new QUT.Gppg.State(-111);
      int[] temp_163 = new int[]{-91,166};
      states[165] = new QUT.Gppg.State(-182,temp_163);
      states[166] = new QUT.Gppg.State(new int[]{30,167,18,142,16,188,33,148,34,160},new int[]{-93,168,-39,169,-101,136,-31,170,-41,171,-40,208});
      states[167] = new QUT.Gppg.State(-171);
      states[168] = new QUT.Gppg.State(-183);
      states[169] = new QUT.Gppg.State(-184);
      states[170] = new QUT.Gppg.State(-185);
      int[] temp_164 = new int[]{1,196,17,199,18,-79,33,-79,34,-79,19,-79,16,-79,28,-79};
      int[] temp_165 = new int[]{-42,172};
      states[171] = new QUT.Gppg.State(temp_164,temp_165);
      states[172] = new QUT.Gppg.State(new int[]{18,142,33,148,34,160,19,-73,16,-73,28,-73},new int[]{-43,173,-39,192,-101,136,-40,194});
      states[173] = new QUT.Gppg.State(new int[]{19,122,16,188,28,178},new int[]{-33,174,-31,183,-45,191,-70,68,-41,171});
      int[] temp_166 = new int[]{-44,175};
      states[174] = new QUT.Gppg.State(-66,temp_166);
      states[175] = new QUT.Gppg.State(new int[]{28,178,19,122,18,142,33,148,34,160},new int[]{-45,176,-48,177,-33,180,-70,68,-39,181,-101,136,-40,182});
      states[176] = new QUT.Gppg.State(-60);
      states[177] = new QUT.Gppg.State(-67);
      states[178] = new QUT.Gppg.State(new int[]{29,179,16,-89,18,-89,33,-89,34,-89,3,-89,1,-89,38,-89,35,-89,37,-89,30,-89,28,-89});
      states[179] = new QUT.Gppg.State(-90);
      states[180] = new QUT.Gppg.State(-68);
      states[181] = new QUT.Gppg.State(-69);
      states[182] = new QUT.Gppg.State(-70);
      int[] temp_167 = new int[]{-46,184};
      states[183] = new QUT.Gppg.State(-71,temp_167);
      states[184] = new QUT.Gppg.State(new int[]{28,178,16,188,33,148,34,160,18,142},new int[]{-45,185,-49,186,-31,187,-41,171,-40,189,-39,190,-101,136});
      states[185] = new QUT.Gppg.State(-61);
      states[186] = new QUT.Gppg.State(-72);
      states[187] = new QUT.Gppg.State(-76);
      states[188] = new QUT.Gppg.State(-65);
      states[189] = new QUT.Gppg.State(-77);
      states[190] = new QUT.Gppg.State(-78);
      states[191] = new QUT.Gppg.State(-62);
      states[192] = new QUT.Gppg.State(new int[]{18,142,33,148,34,160,19,-73,16,-73,28,-73},new int[]{-43,193,-39,192,-101,136,-40,194});
      states[193] = new QUT.Gppg.State(-74);
      states[194] = new QUT.Gppg.State(new int[]{18,142,33,148,34,160,19,-73,16,-73,28,-73},new int[]{-43,195,-39,192,-101,136,-40,194});
      states[195] = new QUT.Gppg.State(-75);
      int[] temp_168 = new int[]{-47,197};
      states[196] = new QUT.Gppg.State(-63,temp_168);
      int[] temp_169 = new int[]{28,178};
      int[] temp_170 = new int[]{-45,198};
      states[197] = new QUT.Gppg.State(temp_169,temp_170);
      states[198] = new QUT.Gppg.State(-64);
      states[199] = new QUT.Gppg.State(new int[]{17,200,18,-80,33,-80,34,-80,19,-80,16,-80,28,-80});
      states[200] = new QUT.Gppg.State(new int[]{17,201,18,-81,33,-81,34,-81,19,-81,16,-81,28,-81});
      states[201] = new QUT.Gppg.State(new int[]{17,202,18,-82,33,-82,34,-82,19,-82,16,-82,28,-82});
      states[202] = new QUT.Gppg.State(new int[]{17,203,18,-83,33,-83,34,-83,19,-83,16,-83,28,-83});
      states[203] = new QUT.Gppg.State(new int[]{17,204,18,-84,33,-84,34,-84,19,-84,16,-84,28,-84});
      states[204] = new QUT.Gppg.State(new int[]{17,205,18,-85,33,-85,34,-85,19,-85,16,-85,28,-85});
      states[205] = new QUT.Gppg.State(new int[]{17,206,18,-86,33,-86,34,-86,19,-86,16,-86,28,-86});
      states[206] = new QUT.Gppg.State(new int[]{17,207,18,-87,33,-87,34,-87,19,-87,16,-87,28,-87});
      states[207] = new QUT.Gppg.State(-88);
      states[208] = new QUT.Gppg.State(-186);
      states[209] = new QUT.Gppg.State(-172);
      int[] temp_171 = new int[]{-92,211};
      states[210] = new QUT.Gppg.State(-173,temp_171);
      states[211] = new QUT.Gppg.State(new int[]{30,212});
      states[212] = new QUT.Gppg.State(-174);
      states[213] = new QUT.Gppg.State(new int[]{18,142,33,148,34,160,30,-178,19,-178,16,-178},new int[]{-89,214,-39,213,-101,136,-40,215});
      states[214] = new QUT.Gppg.State(-180);
      states[215] = new QUT.Gppg.State(-181);
      states[216] = new QUT.Gppg.State(-175);
      states[217] = new QUT.Gppg.State(-168);
      states[218] = new QUT.Gppg.State(-169);
      states[219] = new QUT.Gppg.State(-165);
      states[220] = new QUT.Gppg.State(new int[]{3,229,1,234},new int[]{-10,221,-11,232});
      states[221] = new QUT.Gppg.State(new int[]{3,229,6,-4,15,-4,18,-4,33,-4,34,-4,38,-4,35,-4,37,-4,1,-4,16,-4,19,-4},new int[]{-11,222});
      states[222] = new QUT.Gppg.State(new int[]{5,223,3,224});
      states[223] = new QUT.Gppg.State(-7);
      int[] temp_172 = new int[]{-15,225};
      states[224] = new QUT.Gppg.State(-12,temp_172);
      int[] temp_173 = new int[]{4,228};
      int[] temp_174 = new int[]{-14,226};
      states[225] = new QUT.Gppg.State(temp_173,temp_174);
      states[226] = new QUT.Gppg.State(new int[]{4,227,5,-13,3,-13});
      states[227] = new QUT.Gppg.State(-15);
      states[228] = new QUT.Gppg.State(-14);
      int[] temp_175 = new int[]{-13,230};
      states[229] = new QUT.Gppg.State(-10,temp_175);
      int[] temp_176 = new int[]{4,228};
      int[] temp_177 = new int[]{-14,231};
      states[230] = new QUT.Gppg.State(temp_176,temp_177);
      states[231] = new QUT.Gppg.State(new int[]{4,227,5,-11,3,-11});
      states[232] = new QUT.Gppg.State(new int[]{5,233,3,224});
      states[233] = new QUT.Gppg.State(-6);
      int[] temp_178 = new int[]{-12,235};
      states[234] = new QUT.Gppg.State(-8,temp_178);
      int[] temp_179 = new int[]{5,236};
      states[235] = new QUT.Gppg.State(temp_179);
      states[236] = new QUT.Gppg.State(-9);
      states[237] = new QUT.Gppg.State(new int[]{16,-3,18,-3,33,-3,34,-3,38,-3,35,-3,37,-3,1,-3,3,-5},new int[]{-3,238,-9,220});
      states[238] = new QUT.Gppg.State(new int[]{16,188,18,142,33,148,34,160,38,-50,35,-50,37,-50,1,-50},new int[]{-32,239,-37,240,-50,245,-31,242,-41,171,-39,243,-101,136,-40,244});
      states[239] = new QUT.Gppg.State(-45);
      states[240] = new QUT.Gppg.State(new int[]{16,188,18,142,33,148,34,160,38,-51,35,-51,37,-51,1,-51},new int[]{-50,241,-31,242,-41,171,-39,243,-101,136,-40,244});
      states[241] = new QUT.Gppg.State(-92);
      states[242] = new QUT.Gppg.State(-93);
      states[243] = new QUT.Gppg.State(-94);
      states[244] = new QUT.Gppg.State(-95);
      states[245] = new QUT.Gppg.State(-91);
      states[246] = new QUT.Gppg.State(new int[]{19,-3,18,-3,33,-3,34,-3,38,-3,35,-3,37,-3,1,-3,3,-5},new int[]{-3,247,-9,220});
      states[247] = new QUT.Gppg.State(new int[]{19,122,18,142,33,148,34,160,38,-52,35,-52,37,-52,1,-52},new int[]{-34,248,-38,249,-59,164,-33,67,-70,68,-39,135,-101,136,-40,147});
      states[248] = new QUT.Gppg.State(-46);
      states[249] = new QUT.Gppg.State(new int[]{19,122,18,142,33,148,34,160,38,-53,35,-53,37,-53,1,-53},new int[]{-59,66,-33,67,-70,68,-39,135,-101,136,-40,147});
      states[250] = new QUT.Gppg.State(new int[]{18,142,33,148,34,160,38,-47,35,-47,37,-47,1,-5,15,-3,16,-3,19,-3,3,-5},new int[]{-3,251,-39,252,-40,253,-9,220,-101,136});
      states[251] = new QUT.Gppg.State(-59);
      states[252] = new QUT.Gppg.State(-56);
      states[253] = new QUT.Gppg.State(-57);
      states[254] = new QUT.Gppg.State(-54);
      states[255] = new QUT.Gppg.State(-55);
      states[256] = new QUT.Gppg.State(new int[]{8,278,9,273},new int[]{-95,257,-96,274});
      states[257] = new QUT.Gppg.State(new int[]{9,273,12,269,13,-192,14,-192,18,-192,33,-192,34,-192,15,-192,16,-192,19,-192},new int[]{-96,258,-97,270});
      int[] temp_180 = new int[]{10,264,12,269,13,-192,14,-192,18,-192,33,-192,34,-192,15,-192,16,-192,19,-192};
      int[] temp_181 = new int[]{-97,259};
      states[258] = new QUT.Gppg.State(temp_180,temp_181);
      int[] temp_182 = new int[]{13,263,14,-194,18,-194,33,-194,34,-194,15,-194,16,-194,19,-194};
      int[] temp_183 = new int[]{-98,260};
      states[259] = new QUT.Gppg.State(temp_182,temp_183);
      int[] temp_184 = new int[]{14,262,18,-196,33,-196,34,-196,15,-196,16,-196,19,-196};
      int[] temp_185 = new int[]{-99,261};
      states[260] = new QUT.Gppg.State(temp_184,temp_185);
      states[261] = new QUT.Gppg.State(-187);
      states[262] = new QUT.Gppg.State(-197);
      states[263] = new QUT.Gppg.State(-195);
      int[] temp_186 = new int[]{-100,265};
      states[264] = new QUT.Gppg.State(-190,temp_186);
      int[] temp_187 = new int[]{12,269,13,-192,14,-192,18,-192,33,-192,34,-192,15,-192,16,-192,19,-192};
      int[] temp_188 = new int[]{-97,266};
      states[265] = new QUT.Gppg.State(temp_187,temp_188);
      int[] temp_189 = new int[]{13,263,14,-194,18,-194,33,-194,34,-194,15,-194,16,-194,19,-194};
      int[] temp_190 = new int[]{-98,267};
      states[266] = new QUT.Gppg.State(temp_189,temp_190);
      int[] temp_191 = new int[]{14,262,18,-196,33,-196,34,-196,15,-196,16,-196,19,-196};
      int[] temp_192 = new int[]{-99,268};
      states[267] = new QUT.Gppg.State(temp_191,temp_192);
      states[268] = new QUT.Gppg.State(-191);
      states[269] = new QUT.Gppg.State(-193);
      int[] temp_193 = new int[]{13,263,14,-194,18,-194,33,-194,34,-194,15,-194,16,-194,19,-194};
      int[] temp_194 = new int[]{-98,271};
      states[270] = new QUT.Gppg.State(temp_193,temp_194);
      int[] temp_195 = new int[]{14,262,18,-196,33,-196,34,-196,15,-196,16,-196,19,-196};
      int[] temp_196 = new int[]{-99,272};
      states[271] = new QUT.Gppg.State(temp_195,temp_196);
      states[272] = new QUT.Gppg.State(-189);
      states[273] = new QUT.Gppg.State(-198);
      int[] temp_197 = new int[]{12,269,13,-192,14,-192,18,-192,33,-192,34,-192,15,-192,16,-192,19,-192};
      int[] temp_198 = new int[]{-97,275};
      states[274] = new QUT.Gppg.State(temp_197,temp_198);
      int[] temp_199 = new int[]{13,263,14,-194,18,-194,33,-194,34,-194,15,-194,16,-194,19,-194};
      int[] temp_200 = new int[]{-98,276};
      states[275] = new QUT.Gppg.State(temp_199,temp_200);
      int[] temp_201 = new int[]{14,262,18,-196,33,-196,34,-196,15,-196,16,-196,19,-196};
      int[] temp_202 = new int[]{-99,277};
      states[276] = new QUT.Gppg.State(temp_201,temp_202);
      states[277] = new QUT.Gppg.State(-188);
      states[278] = new QUT.Gppg.State(new int[]{8,279,9,-199,12,-199,13,-199,14,-199,18,-199,33,-199,34,-199,15,-199,16,-199,19,-199});
      states[279] = new QUT.Gppg.State(new int[]{8,280,9,-200,12,-200,13,-200,14,-200,18,-200,33,-200,34,-200,15,-200,16,-200,19,-200});
      states[280] = new QUT.Gppg.State(new int[]{8,281,9,-201,12,-201,13,-201,14,-201,18,-201,33,-201,34,-201,15,-201,16,-201,19,-201});
      states[281] = new QUT.Gppg.State(new int[]{8,282,9,-202,12,-202,13,-202,14,-202,18,-202,33,-202,34,-202,15,-202,16,-202,19,-202});
      states[282] = new QUT.Gppg.State(new int[]{8,283,9,-203,12,-203,13,-203,14,-203,18,-203,33,-203,34,-203,15,-203,16,-203,19,-203});
      states[283] = new QUT.Gppg.State(new int[]{8,284,9,-204,12,-204,13,-204,14,-204,18,-204,33,-204,34,-204,15,-204,16,-204,19,-204});
      states[284] = new QUT.Gppg.State(new int[]{8,285,9,-205,12,-205,13,-205,14,-205,18,-205,33,-205,34,-205,15,-205,16,-205,19,-205});
      states[285] = new QUT.Gppg.State(new int[]{8,286,9,-206,12,-206,13,-206,14,-206,18,-206,33,-206,34,-206,15,-206,16,-206,19,-206});
      states[286] = new QUT.Gppg.State(-207);
      int[] temp_203 = new int[]{7,288};
      // States 287 and 288 finish B01: terminal 7 shifts to 288, which reduces rule 208 and so
      // opens the BeginnLV node.
      states[287] = new QUT.Gppg.State(temp_203);
      states[288] = new QUT.Gppg.State(-208);
      // Copies each slot's index into its number field. All 289 slots must be assigned before this
      // line, or it throws NullReferenceException.
      for (int sNo = 0; sNo < states.Length; sNo++) states[sNo].number = sNo;
      
      // A rule entry lists its left side (a negative nonterminal code), then the right side, with
      // negative codes for nonterminals and positive codes for terminals; an empty array is an
      // empty rule.
      rules[1] = new QUT.Gppg.Rule(-2, new int[]{-1,2});
      // Rule 2 is the whole input: dateiformat -> VertrglRegelX BeginnLV OptionalMitte
      // Lohnaenderung EndeLV VertrglRegel. The parts must appear in this order; VertrglRegelX,
      // Lohnaenderung and VertrglRegel may be empty (rules 3, 26 and 16).
      rules[2] = new QUT.Gppg.Rule(-1, new int[]{-3,-4,-5,-6,-7,-8});
      rules[3] = new QUT.Gppg.Rule(-3, new int[]{});
      // IVR is the empty rule 5, whose action opens the node. An empty rule placed in front is how
      // an action runs before a structure's first line.
      rules[4] = new QUT.Gppg.Rule(-3, new int[]{-9,-10});
      rules[5] = new QUT.Gppg.Rule(-9, new int[]{});
      rules[6] = new QUT.Gppg.Rule(-10, new int[]{-11,5});
      rules[7] = new QUT.Gppg.Rule(-10, new int[]{-10,-11,5});
      rules[8] = new QUT.Gppg.Rule(-12, new int[]{});
      rules[9] = new QUT.Gppg.Rule(-10, new int[]{1,-12,5});
      rules[10] = new QUT.Gppg.Rule(-13, new int[]{});
      rules[11] = new QUT.Gppg.Rule(-11, new int[]{3,-13,-14});
      rules[12] = new QUT.Gppg.Rule(-15, new int[]{});
      rules[13] = new QUT.Gppg.Rule(-11, new int[]{-11,3,-15,-14});
      rules[14] = new QUT.Gppg.Rule(-14, new int[]{4});
      rules[15] = new QUT.Gppg.Rule(-14, new int[]{-14,4});
      rules[16] = new QUT.Gppg.Rule(-8, new int[]{});
      rules[17] = new QUT.Gppg.Rule(-18, new int[]{});
      rules[18] = new QUT.Gppg.Rule(-8, new int[]{-16,-17,5,-18});
      rules[19] = new QUT.Gppg.Rule(-16, new int[]{});
      rules[20] = new QUT.Gppg.Rule(-19, new int[]{});
      rules[21] = new QUT.Gppg.Rule(-17, new int[]{3,-19,-20});
      rules[22] = new QUT.Gppg.Rule(-21, new int[]{});
      rules[23] = new QUT.Gppg.Rule(-17, new int[]{-17,3,-21,-20});
      rules[24] = new QUT.Gppg.Rule(-20, new int[]{4});
      rules[25] = new QUT.Gppg.Rule(-20, new int[]{-20,4});
      rules[26] = new QUT.Gppg.Rule(-6, new int[]{});
      rules[27] = new QUT.Gppg.Rule(-6, new int[]{-6,-22});
      rules[28] = new QUT.Gppg.Rule(-24, new int[]{});
      rules[29] = new QUT.Gppg.Rule(-22, new int[]{-23,35,-24,-25});
      rules[30] = new QUT.Gppg.Rule(-26, new int[]{});
      rules[31] = new QUT.Gppg.Rule(-22, new int[]{-23,37,-26,-25});
      rules[32] = new QUT.Gppg.Rule(-27, new int[]{});
      rules[33] = new QUT.Gppg.Rule(-22, new int[]{-23,1,-27,36});
      rules[34] = new QUT.Gppg.Rule(-23, new int[]{});
      rules[35] = new QUT.Gppg.Rule(-25, new int[]{36});
      rules[36] = new QUT.Gppg.Rule(-25, new int[]{36,36});
      rules[37] = new QUT.Gppg.Rule(-25, new int[]{36,36,36});
      rules[38] = new QUT.Gppg.Rule(-25, new int[]{36,36,36,36});
      rules[39] = new QUT.Gppg.Rule(-25, new int[]{36,36,36,36,36});
      rules[40] = new QUT.Gppg.Rule(-25, new int[]{36,36,36,36,36,36});
      rules[41] = new QUT.Gppg.Rule(-25, new int[]{36,36,36,36,36,36,36});
      rules[42] = new QUT.Gppg.Rule(-25, new int[]{36,36,36,36,36,36,36,36});
      rules[43] = new QUT.Gppg.Rule(-25, new int[]{36,36,36,36,36,36,36,36,36});
      // Rules 44 to 46 put Los, LVGruppe or Beschreibungsformen first, each preceded by the
      // optional OM1 and followed by an optional VertrglRegelX. Rule 47 allows only OMD, a run of
      // Hinweistext and Ausfuehrungsbeschreibung items (rules 54 to 57).
      rules[44] = new QUT.Gppg.Rule(-5, new int[]{-28,-29,-3,-30});
      rules[45] = new QUT.Gppg.Rule(-5, new int[]{-28,-31,-3,-32});
      rules[46] = new QUT.Gppg.Rule(-5, new int[]{-28,-33,-3,-34});
      rules[47] = new QUT.Gppg.Rule(-5, new int[]{-35});
      rules[48] = new QUT.Gppg.Rule(-30, new int[]{});
      rules[49] = new QUT.Gppg.Rule(-30, new int[]{-36});
      rules[50] = new QUT.Gppg.Rule(-32, new int[]{});
      rules[51] = new QUT.Gppg.Rule(-32, new int[]{-37});
      rules[52] = new QUT.Gppg.Rule(-34, new int[]{});
      rules[53] = new QUT.Gppg.Rule(-34, new int[]{-38});
      rules[54] = new QUT.Gppg.Rule(-35, new int[]{-39});
      rules[55] = new QUT.Gppg.Rule(-35, new int[]{-40});
      rules[56] = new QUT.Gppg.Rule(-35, new int[]{-35,-39});
      rules[57] = new QUT.Gppg.Rule(-35, new int[]{-35,-40});
      rules[58] = new QUT.Gppg.Rule(-28, new int[]{});
      rules[59] = new QUT.Gppg.Rule(-28, new int[]{-35,-3});
      rules[60] = new QUT.Gppg.Rule(-31, new int[]{-41,-42,-43,-33,-44,-45});
      rules[61] = new QUT.Gppg.Rule(-31, new int[]{-41,-42,-43,-31,-46,-45});
      rules[62] = new QUT.Gppg.Rule(-31, new int[]{-41,-42,-43,-45});
      rules[63] = new QUT.Gppg.Rule(-47, new int[]{});
      rules[64] = new QUT.Gppg.Rule(-31, new int[]{-41,1,-47,-45});
      rules[65] = new QUT.Gppg.Rule(-41, new int[]{16});
      rules[66] = new QUT.Gppg.Rule(-44, new int[]{});
      rules[67] = new QUT.Gppg.Rule(-44, new int[]{-44,-48});
      rules[68] = new QUT.Gppg.Rule(-48, new int[]{-33});
      rules[69] = new QUT.Gppg.Rule(-48, new int[]{-39});
      rules[70] = new QUT.Gppg.Rule(-48, new int[]{-40});
      rules[71] = new QUT.Gppg.Rule(-46, new int[]{});
      rules[72] = new QUT.Gppg.Rule(-46, new int[]{-46,-49});
      rules[73] = new QUT.Gppg.Rule(-43, new int[]{});
      rules[74] = new QUT.Gppg.Rule(-43, new int[]{-39,-43});
      rules[75] = new QUT.Gppg.Rule(-43, new int[]{-40,-43});
      rules[76] = new QUT.Gppg.Rule(-49, new int[]{-31});
      rules[77] = new QUT.Gppg.Rule(-49, new int[]{-40});
      rules[78] = new QUT.Gppg.Rule(-49, new int[]{-39});
      rules[79] = new QUT.Gppg.Rule(-42, new int[]{});
      rules[80] = new QUT.Gppg.Rule(-42, new int[]{17});
      rules[81] = new QUT.Gppg.Rule(-42, new int[]{17,17});
      rules[82] = new QUT.Gppg.Rule(-42, new int[]{17,17,17});
      rules[83] = new QUT.Gppg.Rule(-42, new int[]{17,17,17,17});
      rules[84] = new QUT.Gppg.Rule(-42, new int[]{17,17,17,17,17});
      rules[85] = new QUT.Gppg.Rule(-42, new int[]{17,17,17,17,17,17});
      rules[86] = new QUT.Gppg.Rule(-42, new int[]{17,17,17,17,17,17,17});
      rules[87] = new QUT.Gppg.Rule(-42, new int[]{17,17,17,17,17,17,17,17});
      rules[88] = new QUT.Gppg.Rule(-42, new int[]{17,17,17,17,17,17,17,17,17});
      rules[89] = new QUT.Gppg.Rule(-45, new int[]{28});
      rules[90] = new QUT.Gppg.Rule(-45, new int[]{28,29});
      rules[91] = new QUT.Gppg.Rule(-37, new int[]{-50});
      rules[92] = new QUT.Gppg.Rule(-37, new int[]{-37,-50});
      rules[93] = new QUT.Gppg.Rule(-50, new int[]{-31});
      rules[94] = new QUT.Gppg.Rule(-50, new int[]{-39});
      rules[95] = new QUT.Gppg.Rule(-50, new int[]{-40});
      rules[96] = new QUT.Gppg.Rule(-51, new int[]{});
      rules[97] = new QUT.Gppg.Rule(-40, new int[]{33,-51,-52});
      rules[98] = new QUT.Gppg.Rule(-53, new int[]{});
      rules[99] = new QUT.Gppg.Rule(-40, new int[]{34,-53,-54,-55});
      rules[100] = new QUT.Gppg.Rule(-40, new int[]{33});
      rules[101] = new QUT.Gppg.Rule(-52, new int[]{-56});
      rules[102] = new QUT.Gppg.Rule(-52, new int[]{-52,-56});
      rules[103] = new QUT.Gppg.Rule(-57, new int[]{});
      rules[104] = new QUT.Gppg.Rule(-56, new int[]{34,-57,-54,-55});
      rules[105] = new QUT.Gppg.Rule(-58, new int[]{});
      rules[106] = new QUT.Gppg.Rule(-56, new int[]{34,-58,-55});
      rules[107] = new QUT.Gppg.Rule(-54, new int[]{23});
      rules[108] = new QUT.Gppg.Rule(-54, new int[]{-54,23});
      rules[109] = new QUT.Gppg.Rule(-55, new int[]{});
      rules[110] = new QUT.Gppg.Rule(-55, new int[]{-55,24});
      rules[111] = new QUT.Gppg.Rule(-38, new int[]{-59});
      rules[112] = new QUT.Gppg.Rule(-38, new int[]{-38,-59});
      rules[113] = new QUT.Gppg.Rule(-59, new int[]{-33});
      rules[114] = new QUT.Gppg.Rule(-59, new int[]{-39});
      rules[115] = new QUT.Gppg.Rule(-59, new int[]{-40});
      rules[116] = new QUT.Gppg.Rule(-60, new int[]{40});
      rules[117] = new QUT.Gppg.Rule(-60, new int[]{-60,40});
      rules[118] = new QUT.Gppg.Rule(-61, new int[]{-54});
      rules[119] = new QUT.Gppg.Rule(-62, new int[]{});
      rules[120] = new QUT.Gppg.Rule(-63, new int[]{});
      rules[121] = new QUT.Gppg.Rule(-61, new int[]{40,-62,-60,-63,-54});
      rules[122] = new QUT.Gppg.Rule(-64, new int[]{});
      rules[123] = new QUT.Gppg.Rule(-61, new int[]{40,-64,-54});
      rules[124] = new QUT.Gppg.Rule(-65, new int[]{-66});
      rules[125] = new QUT.Gppg.Rule(-67, new int[]{});
      rules[126] = new QUT.Gppg.Rule(-68, new int[]{});
      rules[127] = new QUT.Gppg.Rule(-65, new int[]{40,-67,-60,-68,-66});
      rules[128] = new QUT.Gppg.Rule(-69, new int[]{});
      rules[129] = new QUT.Gppg.Rule(-65, new int[]{40,-69,-66});
      rules[130] = new QUT.Gppg.Rule(-33, new int[]{-70,-61,-66,-71,-72});
      rules[131] = new QUT.Gppg.Rule(-33, new int[]{-70,-61,-66,-71});
      rules[132] = new QUT.Gppg.Rule(-33, new int[]{-70,-73,-61,-66,-71});
      rules[133] = new QUT.Gppg.Rule(-75, new int[]{});
      rules[134] = new QUT.Gppg.Rule(-33, new int[]{-70,-73,-74,-75,-54,-66});
      rules[135] = new QUT.Gppg.Rule(-33, new int[]{-70,-73,-61,-66,-71,-76});
      rules[136] = new QUT.Gppg.Rule(-33, new int[]{-70});
      rules[137] = new QUT.Gppg.Rule(-33, new int[]{-70,1});
      rules[138] = new QUT.Gppg.Rule(-77, new int[]{});
      // ATeil is a terminal-19 line, optionally followed by a 20-line, then the optional X23 and
      // X30 lines and any number of terminal-25 lines (X27).
      rules[139] = new QUT.Gppg.Rule(-70, new int[]{19,-77,-78,-79,-71});
      rules[140] = new QUT.Gppg.Rule(-80, new int[]{});
      rules[141] = new QUT.Gppg.Rule(-70, new int[]{19,20,-80,-78,-79,-71});
      rules[142] = new QUT.Gppg.Rule(-73, new int[]{26});
      rules[143] = new QUT.Gppg.Rule(-78, new int[]{});
      rules[144] = new QUT.Gppg.Rule(-78, new int[]{21});
      rules[145] = new QUT.Gppg.Rule(-78, new int[]{22});
      rules[146] = new QUT.Gppg.Rule(-79, new int[]{});
      rules[147] = new QUT.Gppg.Rule(-79, new int[]{27});
      rules[148] = new QUT.Gppg.Rule(-71, new int[]{});
      rules[149] = new QUT.Gppg.Rule(-71, new int[]{-71,25});
      rules[150] = new QUT.Gppg.Rule(-74, new int[]{25});
      rules[151] = new QUT.Gppg.Rule(-66, new int[]{});
      rules[152] = new QUT.Gppg.Rule(-66, new int[]{-66,24});
      rules[153] = new QUT.Gppg.Rule(-81, new int[]{22});
      rules[154] = new QUT.Gppg.Rule(-72, new int[]{-82});
      rules[155] = new QUT.Gppg.Rule(-72, new int[]{-72,-82});
      rules[156] = new QUT.Gppg.Rule(-82, new int[]{-81,-61,-65});
      rules[157] = new QUT.Gppg.Rule(-82, new int[]{-81,1});
      rules[158] = new QUT.Gppg.Rule(-76, new int[]{-83});
      rules[159] = new QUT.Gppg.Rule(-76, new int[]{-76,-83});
      rules[160] = new QUT.Gppg.Rule(-84, new int[]{});
      rules[161] = new QUT.Gppg.Rule(-83, new int[]{-81,26,-84,-61,-66});
      rules[162] = new QUT.Gppg.Rule(-83, new int[]{-81,1});
      rules[163] = new QUT.Gppg.Rule(-36, new int[]{-85,-86});
      rules[164] = new QUT.Gppg.Rule(-36, new int[]{-85});
      rules[165] = new QUT.Gppg.Rule(-85, new int[]{-87});
      rules[166] = new QUT.Gppg.Rule(-85, new int[]{-85,-87});
      rules[167] = new QUT.Gppg.Rule(-87, new int[]{-29});
      rules[168] = new QUT.Gppg.Rule(-87, new int[]{-39});
      rules[169] = new QUT.Gppg.Rule(-87, new int[]{-40});
      rules[170] = new QUT.Gppg.Rule(-29, new int[]{-88,-89,-33,-90,30});
      rules[171] = new QUT.Gppg.Rule(-29, new int[]{-88,-89,-31,-91,30});
      rules[172] = new QUT.Gppg.Rule(-29, new int[]{-88,-89,30});
      rules[173] = new QUT.Gppg.Rule(-92, new int[]{});
      rules[174] = new QUT.Gppg.Rule(-29, new int[]{-88,1,-92,30});
      rules[175] = new QUT.Gppg.Rule(-88, new int[]{15});
      rules[176] = new QUT.Gppg.Rule(-90, new int[]{});
      rules[177] = new QUT.Gppg.Rule(-90, new int[]{-38});
      rules[178] = new QUT.Gppg.Rule(-89, new int[]{});
      rules[179] = new QUT.Gppg.Rule(-89, new int[]{-39});
      rules[180] = new QUT.Gppg.Rule(-89, new int[]{-39,-89});
      rules[181] = new QUT.Gppg.Rule(-89, new int[]{-40});
      rules[182] = new QUT.Gppg.Rule(-91, new int[]{});
      rules[183] = new QUT.Gppg.Rule(-91, new int[]{-91,-93});
      rules[184] = new QUT.Gppg.Rule(-93, new int[]{-39});
      rules[185] = new QUT.Gppg.Rule(-93, new int[]{-31});
      rules[186] = new QUT.Gppg.Rule(-93, new int[]{-40});
      // BeginnLV is B01, an optional run of X02 lines, an X03 line, and the optional X06, X07 and
      // X08 lines. Rules 188, 189 and 191 are the variants without X02, without X03, and with an
      // extra terminal-10 line.
      rules[187] = new QUT.Gppg.Rule(-4, new int[]{-94,-95,-96,-97,-98,-99});
      rules[188] = new QUT.Gppg.Rule(-4, new int[]{-94,-96,-97,-98,-99});
      rules[189] = new QUT.Gppg.Rule(-4, new int[]{-94,-95,-97,-98,-99});
      rules[190] = new QUT.Gppg.Rule(-100, new int[]{});
      rules[191] = new QUT.Gppg.Rule(-4, new int[]{-94,-95,-96,10,-100,-97,-98,-99});
      rules[192] = new QUT.Gppg.Rule(-97, new int[]{});
      rules[193] = new QUT.Gppg.Rule(-97, new int[]{12});
      rules[194] = new QUT.Gppg.Rule(-98, new int[]{});
      rules[195] = new QUT.Gppg.Rule(-98, new int[]{13});
      rules[196] = new QUT.Gppg.Rule(-99, new int[]{});
      rules[197] = new QUT.Gppg.Rule(-99, new int[]{14});
      rules[198] = new QUT.Gppg.Rule(-96, new int[]{9});
      rules[199] = new QUT.Gppg.Rule(-95, new int[]{8});
      rules[200] = new QUT.Gppg.Rule(-95, new int[]{8,8});
      rules[201] = new QUT.Gppg.Rule(-95, new int[]{8,8,8});
      rules[202] = new QUT.Gppg.Rule(-95, new int[]{8,8,8,8});
      rules[203] = new QUT.Gppg.Rule(-95, new int[]{8,8,8,8,8});
      rules[204] = new QUT.Gppg.Rule(-95, new int[]{8,8,8,8,8,8});
      rules[205] = new QUT.Gppg.Rule(-95, new int[]{8,8,8,8,8,8,8});
      rules[206] = new QUT.Gppg.Rule(-95, new int[]{8,8,8,8,8,8,8,8});
      rules[207] = new QUT.Gppg.Rule(-95, new int[]{8,8,8,8,8,8,8,8,8});
      rules[208] = new QUT.Gppg.Rule(-94, new int[]{6,7});
      rules[209] = new QUT.Gppg.Rule(-7, new int[]{38});
      rules[210] = new QUT.Gppg.Rule(-102, new int[]{});
      rules[211] = new QUT.Gppg.Rule(-39, new int[]{-101,24,-102,-103});
      rules[212] = new QUT.Gppg.Rule(-39, new int[]{-101});
      rules[213] = new QUT.Gppg.Rule(-39, new int[]{-101,1});
      rules[214] = new QUT.Gppg.Rule(-101, new int[]{18});
      rules[215] = new QUT.Gppg.Rule(-101, new int[]{18,23});
      rules[216] = new QUT.Gppg.Rule(-101, new int[]{18,25,-71});
      rules[217] = new QUT.Gppg.Rule(-101, new int[]{18,-60});
      rules[218] = new QUT.Gppg.Rule(-103, new int[]{});
      rules[219] = new QUT.Gppg.Rule(-103, new int[]{-103,24});
      // A Losgruppe is the empty ILosG followed by one or more 31/32 line pairs (rules 224 and
      // 225), or by the error branch of rule 222.
      rules[220] = new QUT.Gppg.Rule(-86, new int[]{-104,-105});
      rules[221] = new QUT.Gppg.Rule(-106, new int[]{});
      rules[222] = new QUT.Gppg.Rule(-86, new int[]{-104,1,-106,32});
      rules[223] = new QUT.Gppg.Rule(-104, new int[]{});
      rules[224] = new QUT.Gppg.Rule(-105, new int[]{31,32});
      rules[225] = new QUT.Gppg.Rule(-105, new int[]{-105,31,32});
    }
    #endregion
  }
  
  
}
