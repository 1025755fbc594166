namespace SyvaDex
{
    // Members the TWAP order entry (AlgoTwapViewModel) uses and no other part declares.
    public static partial class UFTConstants
    {
        /// <summary>
        /// The algo types of the TWAP order entry (SetWindowMode switches on them, the order is sent
        /// under them): each is its mode's name, as the window's title (WinName) and the algo order
        /// book (AlgoName "TWAP") name them. The algo book's modify actions (abjy, abjv, abiw) are these.
        /// </summary>
        public const string aasa = nameof(I1i1lii1IlIi.TWAP);
        public const string aasc = nameof(I1i1lii1IlIi.TWAPPB);
        public const string aasd = nameof(I1i1lii1IlIi.LS);

        /// <summary>The interval (minutes) a new TWAP order starts with: one slice a minute.</summary>
        public const string I1III1I1II1 = "1";

        // Shown only: the log source of the algo order replies, the place button and title texts,
        // and the validation and reply messages.
        public const string II1I11 = "#UFTConstants.II1I11";
        public const string i1i1lii1Ilil = "#UFTConstants.i1i1lii1Ilil";
        public const string iii1ii1lIii = "#UFTConstants.iii1ii1lIii";
        public const string l1II1I1l1I1 = "#UFTConstants.l1II1I1l1I1";
        public const string I111l1l1IlIl = "#UFTConstants.I111l1l1IlIl";
        public const string lIIliilIII = "#UFTConstants.lIIliilIII";
        public const string iili1IiiIlII = "#UFTConstants.iili1IiiIlII";
        public const string til1t1l1l1iil = "#UFTConstants.til1t1l1l1iil";
        public const string Z111II1i1Ili = "#UFTConstants.Z111II1i1Ili";
        public const string I1iI1iliil1 = "#UFTConstants.I1iI1iliil1";
        public const string liil1lillI1 = "#UFTConstants.liil1lillI1";
        public const string i1IlIlill1Il = "#UFTConstants.i1IlIlill1Il";
        public const string II1IIlIi1l1 = "#UFTConstants.II1IIlIi1l1";
        public const string i1IlillI1 = "#UFTConstants.i1IlillI1";
        public const string ill1li1I1I1 = "#UFTConstants.ill1li1I1I1";
        public const string IlIllIli1Ii = "#UFTConstants.IlIllIli1Ii";
        public const string lili1l1l1l1l = "#UFTConstants.lili1l1l1l1l";
        public const string iii1I1l1Iii = "#UFTConstants.iii1I1l1Iii";
        public const string II1IiilI111 = "#UFTConstants.II1IiilI111";
        public const string ill1lIliil1 = "#UFTConstants.ill1lIliil1";
        public const string i1111l11l1l = "#UFTConstants.i1111l11l1l";
        public const string l1I1l11ll1 = "#UFTConstants.l1I1l11ll1";
        public const string I1iI11Iil11 = "#UFTConstants.I1iI11Iil11";
        public const string ii1iilI111I = "#UFTConstants.ii1iilI111I";
        public const string II11ii1ili1 = "#UFTConstants.II11ii1ili1";
        public const string II1IlII1III = "#UFTConstants.II1IlII1III";
        public const string I1l1III1liIl = "#UFTConstants.I1l1III1liIl";
        public const string llI11ll11l1 = "#UFTConstants.llI11ll11l1";
        public const string i1Illll1Il1 = "#UFTConstants.i1Illll1Il1";
        public const string illi1l1l1l1 = "#UFTConstants.illi1l1l1l1";
        public const string IlIIIIlli1 = "#UFTConstants.IlIIIIlli1";
        public const string i1i1l111iili = "#UFTConstants.i1i1l111iili";
        public const string iIi1iiiIilil = "#UFTConstants.iIi1iiiIilil";
        public const string i1i11iIlill1 = "#UFTConstants.i1i11iIlill1";
        public const string ii1i11llI11I = "#UFTConstants.ii1i11llI11I";
    }
}
