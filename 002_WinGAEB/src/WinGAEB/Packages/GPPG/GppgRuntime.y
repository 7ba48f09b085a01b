/* Minimal grammar: the build runs GPPG on it only for the parser runtime
   (ShiftReduceParserCode.cs, namespace QUT.Gppg) that GPPG writes beside every parser.
   Gaeb90Parser (Import) and Gaeb90Lexer derive from that runtime; the parser GPPG
   writes for this grammar is not compiled. */
%namespace WinGAEB.Packages.GPPG
%token ZEILE
%%
datei : ZEILE ;
%%
