/*
 * Gives readable names to icon glyphs as one-character strings, so that code sets a text property
 * to a name such as IconFA.Heart instead of writing the raw escape. The class has no methods, and
 * no field reads another, so each value depends only on its own initializer. Every field is
 * public, static and not readonly, so any code that assigns one changes what all later readers of
 * that name get.
 */
using System;

namespace JALBEREX.Controls
{
    /// <summary>
    /// Each field holds a one-character string from the Unicode Private Use Area, U+E000 to U+F8FF.
    /// These code points have no standard glyph, so a label shows the intended icon only when its
    /// FontFamily is set to the icon font that defines them. With any other font, the device draws
    /// a fallback box or nothing. Every field is built by calling ToString on a single char, so
    /// each string always has Length 1. Fields are static and initialized independently of one
    /// another, so the order of declarations has no effect on any value. New entries can go
    /// anywhere in the list. Two names may share one code point, and both then render the same
    /// glyph.
    /// </summary>
    public static class IconFA
    {
        public static string Glass = '\uf000'.ToString();
public static string Music = '\uf001'.ToString();
/// <summary>
/// Search is U+F002, and SearchPlus and SearchMinus lie further on at U+F00E and U+F010. Related
/// names are not a fixed offset apart, so one code can't be derived from another by arithmetic.
/// </summary>
public static string Search = '\uf002'.ToString();
public static string EnvelopeO = '\uf003'.ToString();
public static string Heart = '\uf004'.ToString();
/// <summary>
/// Star is U+F005 and StarO is U+F006, but StarHalf is U+F089 and StarHalfO is U+F123. A name with
/// a shared stem must therefore be looked up by its own field, never computed from a neighbour.
/// </summary>
public static string Star = '\uf005'.ToString();
public static string StarO = '\uf006'.ToString();
public static string User = '\uf007'.ToString();
public static string Film = '\uf008'.ToString();
public static string ThLarge = '\uf009'.ToString();
public static string Th = '\uf00a'.ToString();
public static string ThList = '\uf00b'.ToString();
public static string Check = '\uf00c'.ToString();
public static string Times = '\uf00d'.ToString();
public static string SearchPlus = '\uf00e'.ToString();
/// <summary>
/// No field holds U+F00F. After SearchPlus at U+F00E the sequence resumes here at U+F010, so the
/// gap has no name in this class.
/// </summary>
public static string SearchMinus = '\uf010'.ToString();
public static string PowerOff = '\uf011'.ToString();
public static string Signal = '\uf012'.ToString();
public static string Cog = '\uf013'.ToString();
public static string TrashO = '\uf014'.ToString();
/// <summary>
/// Home is U+F015. The entries from Glass through PlayCircleO rise by one each, from U+F014 to
/// U+F01D, which makes a missing or mistyped digit easy to spot in this stretch.
/// </summary>
public static string Home = '\uf015'.ToString();
public static string FileO = '\uf016'.ToString();
public static string ClockO = '\uf017'.ToString();
public static string Road = '\uf018'.ToString();
public static string Download = '\uf019'.ToString();
public static string ArrowCircleODown = '\uf01a'.ToString();
public static string ArrowCircleOUp = '\uf01b'.ToString();
public static string Inbox = '\uf01c'.ToString();
public static string PlayCircleO = '\uf01d'.ToString();
/// <summary>
/// Same code point as Truck further down, U+F0D1. Either name can be used and both show the same
/// glyph.
/// </summary>
public static string FaTruck = '\uf0d1'.ToString();
/// <summary>
/// Repeat is U+F01E, and Refresh on the next line jumps to U+F021. That leaves U+F01F and U+F020
/// without a field, and the out-of-order FaTruck just above does not fill them.
/// </summary>
public static string Repeat = '\uf01e'.ToString();
public static string Refresh = '\uf021'.ToString();
public static string ListAlt = '\uf022'.ToString();
public static string Lock = '\uf023'.ToString();
public static string Flag = '\uf024'.ToString();
public static string Headphones = '\uf025'.ToString();
public static string VolumeOff = '\uf026'.ToString();
public static string VolumeDown = '\uf027'.ToString();
public static string VolumeUp = '\uf028'.ToString();
public static string Qrcode = '\uf029'.ToString();
public static string Barcode = '\uf02a'.ToString();
public static string Tag = '\uf02b'.ToString();
public static string Tags = '\uf02c'.ToString();
public static string Book = '\uf02d'.ToString();
public static string Bookmark = '\uf02e'.ToString();
/// <summary>
/// Print holds U+F02F, so not every code ending in F is skipped. Each gap in this list has to be
/// checked by value rather than assumed from a pattern.
/// </summary>
public static string Print = '\uf02f'.ToString();
public static string Camera = '\uf030'.ToString();
public static string Font = '\uf031'.ToString();
public static string Bold = '\uf032'.ToString();
public static string Italic = '\uf033'.ToString();
public static string TextHeight = '\uf034'.ToString();
public static string TextWidth = '\uf035'.ToString();
public static string AlignLeft = '\uf036'.ToString();
public static string AlignCenter = '\uf037'.ToString();
public static string AlignRight = '\uf038'.ToString();
public static string AlignJustify = '\uf039'.ToString();
public static string List = '\uf03a'.ToString();
public static string Outdent = '\uf03b'.ToString();
public static string Indent = '\uf03c'.ToString();
public static string VideoCamera = '\uf03d'.ToString();
public static string PictureO = '\uf03e'.ToString();
/// <summary>
/// U+F03F has no field. The run goes from PictureO at U+F03E straight to Pencil at U+F040.
/// </summary>
public static string Pencil = '\uf040'.ToString();
public static string MapMarker = '\uf041'.ToString();
public static string Adjust = '\uf042'.ToString();
public static string Tint = '\uf043'.ToString();
public static string PencilSquareO = '\uf044'.ToString();
public static string ShareSquareO = '\uf045'.ToString();
public static string CheckSquareO = '\uf046'.ToString();
public static string Arrows = '\uf047'.ToString();
public static string StepBackward = '\uf048'.ToString();
public static string FastBackward = '\uf049'.ToString();
public static string Backward = '\uf04a'.ToString();
public static string Play = '\uf04b'.ToString();
public static string Pause = '\uf04c'.ToString();
public static string Stop = '\uf04d'.ToString();
public static string Forward = '\uf04e'.ToString();
/// <summary>
/// U+F04F is skipped. Forward is U+F04E and FastForward continues at U+F050.
/// </summary>
public static string FastForward = '\uf050'.ToString();
public static string StepForward = '\uf051'.ToString();
public static string Eject = '\uf052'.ToString();
public static string ChevronLeft = '\uf053'.ToString();
public static string ChevronRight = '\uf054'.ToString();
public static string PlusCircle = '\uf055'.ToString();
public static string MinusCircle = '\uf056'.ToString();
public static string TimesCircle = '\uf057'.ToString();
public static string CheckCircle = '\uf058'.ToString();
public static string QuestionCircle = '\uf059'.ToString();
public static string InfoCircle = '\uf05a'.ToString();
public static string Crosshairs = '\uf05b'.ToString();
public static string TimesCircleO = '\uf05c'.ToString();
public static string CheckCircleO = '\uf05d'.ToString();
public static string Ban = '\uf05e'.ToString();
/// <summary>
/// Ban is U+F05E and ArrowLeft is U+F060, so U+F05F has no name. The four arrows then take U+F060
/// through U+F063 in the order left, right, up, down.
/// </summary>
public static string ArrowLeft = '\uf060'.ToString();
public static string ArrowRight = '\uf061'.ToString();
public static string ArrowUp = '\uf062'.ToString();
public static string ArrowDown = '\uf063'.ToString();
public static string Share = '\uf064'.ToString();
public static string Expand = '\uf065'.ToString();
public static string Compress = '\uf066'.ToString();
public static string Plus = '\uf067'.ToString();
public static string Minus = '\uf068'.ToString();
public static string Asterisk = '\uf069'.ToString();
public static string ExclamationCircle = '\uf06a'.ToString();
public static string Gift = '\uf06b'.ToString();
public static string Leaf = '\uf06c'.ToString();
public static string Fire = '\uf06d'.ToString();
public static string Eye = '\uf06e'.ToString();
/// <summary>
/// U+F06F is skipped. Eye is U+F06E and EyeSlash follows at U+F070.
/// </summary>
public static string EyeSlash = '\uf070'.ToString();
public static string ExclamationTriangle = '\uf071'.ToString();
public static string Plane = '\uf072'.ToString();
public static string Calendar = '\uf073'.ToString();
public static string Random = '\uf074'.ToString();
public static string Comment = '\uf075'.ToString();
public static string Magnet = '\uf076'.ToString();
public static string ChevronUp = '\uf077'.ToString();
public static string ChevronDown = '\uf078'.ToString();
public static string Retweet = '\uf079'.ToString();
public static string ShoppingCart = '\uf07a'.ToString();
/// <summary>
/// Declared among the U+F07x entries although its code is U+F291. Position in the list does not
/// affect the value.
/// </summary>
public static string ShoppingBasket = '\uf291'.ToString();
/// <summary>
/// Folder at U+F07B follows ShoppingCart at U+F07A with no gap in value. ShoppingBasket sits
/// between them only in the text.
/// </summary>
public static string Folder = '\uf07b'.ToString();
public static string FolderOpen = '\uf07c'.ToString();
public static string ArrowsV = '\uf07d'.ToString();
public static string ArrowsH = '\uf07e'.ToString();
/// <summary>
/// U+F07F has no field. ArrowsH is U+F07E and BarChartO begins the U+F08x run at U+F080.
/// </summary>
public static string BarChartO = '\uf080'.ToString();
public static string TwitterSquare = '\uf081'.ToString();
public static string FacebookSquare = '\uf082'.ToString();
public static string CameraRetro = '\uf083'.ToString();
public static string Key = '\uf084'.ToString();
public static string Cogs = '\uf085'.ToString();
public static string Comments = '\uf086'.ToString();
public static string ThumbsOUp = '\uf087'.ToString();
public static string ThumbsODown = '\uf088'.ToString();
public static string StarHalf = '\uf089'.ToString();
/// <summary>
/// HeartO is U+F08A, far from Heart at U+F004. A caller switching between the two forms has to name
/// both fields explicitly.
/// </summary>
public static string HeartO = '\uf08a'.ToString();
public static string SignOut = '\uf08b'.ToString();
public static string LinkedinSquare = '\uf08c'.ToString();
public static string ThumbTack = '\uf08d'.ToString();
public static string ExternalLink = '\uf08e'.ToString();
/// <summary>
/// U+F08F is skipped. ExternalLink ends the previous run at U+F08E and SignIn continues at U+F090.
/// </summary>
public static string SignIn = '\uf090'.ToString();
public static string Trophy = '\uf091'.ToString();
public static string GithubSquare = '\uf092'.ToString();
public static string Upload = '\uf093'.ToString();
public static string LemonO = '\uf094'.ToString();
public static string Phone = '\uf095'.ToString();
public static string SquareO = '\uf096'.ToString();
public static string BookmarkO = '\uf097'.ToString();
public static string PhoneSquare = '\uf098'.ToString();
public static string Twitter = '\uf099'.ToString();
public static string Facebook = '\uf09a'.ToString();
public static string Github = '\uf09b'.ToString();
public static string Unlock = '\uf09c'.ToString();
public static string CreditCard = '\uf09d'.ToString();
public static string Rss = '\uf09e'.ToString();
/// <summary>
/// HddO starts U+F0A0 after Rss at U+F09E, so U+F09F has no field. Escapes above U+F09F still use
/// lowercase hex digits here, and C# treats them the same as uppercase.
/// </summary>
public static string HddO = '\uf0a0'.ToString();
public static string Bullhorn = '\uf0a1'.ToString();
/// <summary>
/// Bell is U+F0F3 and BellO is U+F0A2. Each name is tied to its own code point, not to where it
/// sits in the list.
/// </summary>
public static string Bell = '\uf0f3'.ToString();
/// <summary>
/// Certificate is U+F0A3, one above Bullhorn at U+F0A1. The single code between them belongs to an
/// entry declared out of place.
/// </summary>
public static string Certificate = '\uf0a3'.ToString();
/// <summary>
/// PointRight further down holds the same code, U+F0A4, so both names render the same glyph.
/// </summary>
public static string HandORight = '\uf0a4'.ToString();
public static string HandOLeft = '\uf0a5'.ToString();
public static string HandOUp = '\uf0a6'.ToString();
public static string HandODown = '\uf0a7'.ToString();
public static string ArrowCircleLeft = '\uf0a8'.ToString();
public static string ArrowCircleRight = '\uf0a9'.ToString();
public static string ArrowCircleUp = '\uf0aa'.ToString();
public static string ArrowCircleDown = '\uf0ab'.ToString();
public static string Globe = '\uf0ac'.ToString();
public static string Wrench = '\uf0ad'.ToString();
public static string Tasks = '\uf0ae'.ToString();
/// <summary>
/// U+F0AF is skipped. Tasks is U+F0AE and Filter continues at U+F0B0.
/// </summary>
public static string Filter = '\uf0b0'.ToString();
public static string Briefcase = '\uf0b1'.ToString();
public static string ArrowsAlt = '\uf0b2'.ToString();
/// <summary>
/// Users jumps from ArrowsAlt at U+F0B2 to U+F0C0. None of the thirteen codes U+F0B3 through U+F0BF
/// has a field anywhere in the class, which makes this the widest gap below U+F100.
/// </summary>
public static string Users = '\uf0c0'.ToString();
public static string Link = '\uf0c1'.ToString();
public static string Cloud = '\uf0c2'.ToString();
public static string Flask = '\uf0c3'.ToString();
public static string Scissors = '\uf0c4'.ToString();
public static string FilesO = '\uf0c5'.ToString();
public static string Paperclip = '\uf0c6'.ToString();
public static string FloppyO = '\uf0c7'.ToString();
public static string Square = '\uf0c8'.ToString();
public static string Bars = '\uf0c9'.ToString();
public static string ListUl = '\uf0ca'.ToString();
public static string ListOl = '\uf0cb'.ToString();
public static string Strikethrough = '\uf0cc'.ToString();
public static string Underline = '\uf0cd'.ToString();
public static string Table = '\uf0ce'.ToString();
/// <summary>
/// Magic is U+F0D0 after Table at U+F0CE, so U+F0CF has no name. The next code, U+F0D1, has two
/// names, Truck below and FaTruck near the top.
/// </summary>
public static string Magic = '\uf0d0'.ToString();
/// <summary>
/// Same value as FaTruck, U+F0D1. Changing one of them leaves the other unchanged.
/// </summary>
public static string Truck = '\uf0d1'.ToString();
public static string Pinterest = '\uf0d2'.ToString();
public static string PinterestSquare = '\uf0d3'.ToString();
public static string GooglePlusSquare = '\uf0d4'.ToString();
public static string GooglePlus = '\uf0d5'.ToString();
public static string Money = '\uf0d6'.ToString();
public static string CaretDown = '\uf0d7'.ToString();
public static string CaretUp = '\uf0d8'.ToString();
public static string CaretLeft = '\uf0d9'.ToString();
public static string CaretRight = '\uf0da'.ToString();
public static string Columns = '\uf0db'.ToString();
public static string Sort = '\uf0dc'.ToString();
/// <summary>
/// SortAsc holds U+F0DE and SortDesc holds U+F0DD. They are declared in the reverse of their
/// numeric order, with Sort at U+F0DC, so the higher code goes with SortAsc.
/// </summary>
public static string SortAsc = '\uf0de'.ToString();
public static string SortDesc = '\uf0dd'.ToString();
/// <summary>
/// U+F0DF is skipped. Envelope is U+F0E0, which is distinct from EnvelopeO at U+F003, so the two
/// names give different strings.
/// </summary>
public static string Envelope = '\uf0e0'.ToString();
public static string Linkedin = '\uf0e1'.ToString();
public static string Undo = '\uf0e2'.ToString();
public static string Gavel = '\uf0e3'.ToString();
public static string Tachometer = '\uf0e4'.ToString();
public static string CommentO = '\uf0e5'.ToString();
public static string CommentsO = '\uf0e6'.ToString();
public static string Bolt = '\uf0e7'.ToString();
public static string Sitemap = '\uf0e8'.ToString();
public static string Umbrella = '\uf0e9'.ToString();
public static string Clipboard = '\uf0ea'.ToString();
public static string Lightbulb = '\uf0eb'.ToString();
public static string Exchange = '\uf0ec'.ToString();
public static string CloudDownload = '\uf0ed'.ToString();
public static string CloudUpload = '\uf0ee'.ToString();
/// <summary>
/// UserMd begins U+F0F0 after CloudUpload at U+F0EE, leaving U+F0EF without a field.
/// </summary>
public static string UserMd = '\uf0f0'.ToString();
public static string Stethoscope = '\uf0f1'.ToString();
public static string Suitcase = '\uf0f2'.ToString();
/// <summary>
/// Declared between U+F0F2 and U+F0F4 but holds U+F0A2. See the note on Bell.
/// </summary>
public static string BellO = '\uf0a2'.ToString();
/// <summary>
/// Coffee at U+F0F4 follows Suitcase at U+F0F2 by value. U+F0F3 is held by Bell, declared near the
/// top.
/// </summary>
public static string Coffee = '\uf0f4'.ToString();
public static string Cutlery = '\uf0f5'.ToString();
public static string FileTextO = '\uf0f6'.ToString();
public static string BuildingO = '\uf0f7'.ToString();
public static string HospitalO = '\uf0f8'.ToString();
public static string Ambulance = '\uf0f9'.ToString();
public static string Medkit = '\uf0fa'.ToString();
public static string FighterJet = '\uf0fb'.ToString();
public static string Beer = '\uf0fc'.ToString();
public static string HSquare = '\uf0fd'.ToString();
public static string PlusSquare = '\uf0fe'.ToString();
/// <summary>
/// AngleDoubleLeft crosses into U+F1xx at U+F100. PlusSquare at U+F0FE is the last code before it,
/// so U+F0FF has no field.
/// </summary>
public static string AngleDoubleLeft = '\uf100'.ToString();
public static string AngleDoubleRight = '\uf101'.ToString();
public static string AngleDoubleUp = '\uf102'.ToString();
public static string AngleDoubleDown = '\uf103'.ToString();
public static string AngleLeft = '\uf104'.ToString();
public static string AngleRight = '\uf105'.ToString();
public static string AngleUp = '\uf106'.ToString();
public static string AngleDown = '\uf107'.ToString();
public static string Desktop = '\uf108'.ToString();
public static string Laptop = '\uf109'.ToString();
public static string Tablet = '\uf10a'.ToString();
public static string Mobile = '\uf10b'.ToString();
public static string CircleO = '\uf10c'.ToString();
public static string QuoteLeft = '\uf10d'.ToString();
public static string QuoteRight = '\uf10e'.ToString();
/// <summary>
/// Spinner is U+F110 after QuoteRight at U+F10E, so U+F10F is skipped.
/// </summary>
public static string Spinner = '\uf110'.ToString();
public static string Circle = '\uf111'.ToString();
public static string Reply = '\uf112'.ToString();
public static string GithubAlt = '\uf113'.ToString();
public static string FolderO = '\uf114'.ToString();
public static string FolderOpenO = '\uf115'.ToString();
/// <summary>
/// SmileO is U+F118, while FolderOpenO just above is U+F115. That leaves U+F116 and U+F117 without
/// a name.
/// </summary>
public static string SmileO = '\uf118'.ToString();
public static string FrownO = '\uf119'.ToString();
public static string MehO = '\uf11a'.ToString();
public static string Gamepad = '\uf11b'.ToString();
public static string KeyboardO = '\uf11c'.ToString();
public static string FlagO = '\uf11d'.ToString();
public static string FlagCheckered = '\uf11e'.ToString();
/// <summary>
/// Terminal is U+F120 after FlagCheckered at U+F11E, skipping U+F11F.
/// </summary>
public static string Terminal = '\uf120'.ToString();
public static string Code = '\uf121'.ToString();
public static string ReplyAll = '\uf122'.ToString();
/// <summary>
/// Same code point as ReplyAll, U+F122. Both names yield equal strings, so string comparison cannot
/// tell them apart.
/// </summary>
public static string MailReplyAll = '\uf122'.ToString();
public static string StarHalfO = '\uf123'.ToString();
public static string LocationArrow = '\uf124'.ToString();
public static string Crop = '\uf125'.ToString();
public static string CodeFork = '\uf126'.ToString();
public static string ChainBroken = '\uf127'.ToString();
public static string Question = '\uf128'.ToString();
public static string Info = '\uf129'.ToString();
public static string Exclamation = '\uf12a'.ToString();
public static string Superscript = '\uf12b'.ToString();
public static string Subscript = '\uf12c'.ToString();
public static string Eraser = '\uf12d'.ToString();
public static string PuzzlePiece = '\uf12e'.ToString();
/// <summary>
/// Microphone is U+F130 after PuzzlePiece at U+F12E, so U+F12F has no field.
/// </summary>
public static string Microphone = '\uf130'.ToString();
public static string MicrophoneSlash = '\uf131'.ToString();
public static string Shield = '\uf132'.ToString();
public static string CalendarO = '\uf133'.ToString();
public static string FireExtinguisher = '\uf134'.ToString();
public static string Rocket = '\uf135'.ToString();
public static string Maxcdn = '\uf136'.ToString();
/// <summary>
/// Holds U+F1EA even though it sits inside the U+F13x run.
/// </summary>
public static string Newspaper = '\uf1ea'.ToString();
/// <summary>
/// ChevronCircleLeft at U+F137 directly follows Maxcdn at U+F136 by value. The entry declared
/// between them does not break the run.
/// </summary>
public static string ChevronCircleLeft = '\uf137'.ToString();
public static string ChevronCircleRight = '\uf138'.ToString();
public static string ChevronCircleUp = '\uf139'.ToString();
public static string ChevronCircleDown = '\uf13a'.ToString();
public static string Html5 = '\uf13b'.ToString();
public static string Css3 = '\uf13c'.ToString();
public static string Anchor = '\uf13d'.ToString();
public static string UnlockAlt = '\uf13e'.ToString();
/// <summary>
/// Bullseye is U+F140 after UnlockAlt at U+F13E, leaving U+F13F without a field.
/// </summary>
public static string Bullseye = '\uf140'.ToString();
public static string EllipsisH = '\uf141'.ToString();
public static string EllipsisV = '\uf142'.ToString();
public static string RssSquare = '\uf143'.ToString();
public static string PlayCircle = '\uf144'.ToString();
public static string Ticket = '\uf145'.ToString();
public static string MinusSquare = '\uf146'.ToString();
public static string MinusSquareO = '\uf147'.ToString();
public static string LevelUp = '\uf148'.ToString();
public static string LevelDown = '\uf149'.ToString();
public static string CheckSquare = '\uf14a'.ToString();
public static string PencilSquare = '\uf14b'.ToString();
public static string ExternalLinkSquare = '\uf14c'.ToString();
public static string ShareSquare = '\uf14d'.ToString();
public static string Compass = '\uf14e'.ToString();
/// <summary>
/// CaretSquareODown is U+F150 after Compass at U+F14E, so U+F14F is skipped. The next two are
/// U+F151 and U+F152, while CaretSquareOLeft is U+F191, much further on.
/// </summary>
public static string CaretSquareODown = '\uf150'.ToString();
public static string CaretSquareOUp = '\uf151'.ToString();
public static string CaretSquareORight = '\uf152'.ToString();
public static string Eur = '\uf153'.ToString();
public static string Gbp = '\uf154'.ToString();
public static string Usd = '\uf155'.ToString();
public static string Inr = '\uf156'.ToString();
public static string Jpy = '\uf157'.ToString();
public static string Rub = '\uf158'.ToString();
public static string Krw = '\uf159'.ToString();
public static string Btc = '\uf15a'.ToString();
public static string File = '\uf15b'.ToString();
public static string FileText = '\uf15c'.ToString();
public static string SortAlphaAsc = '\uf15d'.ToString();
public static string SortAlphaDesc = '\uf15e'.ToString();
/// <summary>
/// SortAmountAsc is U+F160 after SortAlphaDesc at U+F15E, so U+F15F has no name. In the alpha,
/// amount and numeric pairs the Asc form always takes the lower code, unlike SortAsc and SortDesc.
/// </summary>
public static string SortAmountAsc = '\uf160'.ToString();
public static string SortAmountDesc = '\uf161'.ToString();
public static string SortNumericAsc = '\uf162'.ToString();
public static string SortNumericDesc = '\uf163'.ToString();
public static string ThumbsUp = '\uf164'.ToString();
public static string ThumbsDown = '\uf165'.ToString();
public static string YoutubeSquare = '\uf166'.ToString();
public static string Youtube = '\uf167'.ToString();
public static string Xing = '\uf168'.ToString();
public static string XingSquare = '\uf169'.ToString();
public static string YoutubePlay = '\uf16a'.ToString();
public static string Dropbox = '\uf16b'.ToString();
public static string StackOverflow = '\uf16c'.ToString();
public static string Instagram = '\uf16d'.ToString();
public static string Flickr = '\uf16e'.ToString();
/// <summary>
/// Adn is U+F170 after Flickr at U+F16E, skipping U+F16F.
/// </summary>
public static string Adn = '\uf170'.ToString();
public static string Bitbucket = '\uf171'.ToString();
public static string BitbucketSquare = '\uf172'.ToString();
public static string Tumblr = '\uf173'.ToString();
public static string TumblrSquare = '\uf174'.ToString();
public static string LongArrowDown = '\uf175'.ToString();
public static string LongArrowUp = '\uf176'.ToString();
public static string LongArrowLeft = '\uf177'.ToString();
public static string LongArrowRight = '\uf178'.ToString();
public static string Apple = '\uf179'.ToString();
public static string Windows = '\uf17a'.ToString();
public static string Android = '\uf17b'.ToString();
public static string Linux = '\uf17c'.ToString();
public static string Dribbble = '\uf17d'.ToString();
public static string Skype = '\uf17e'.ToString();
/// <summary>
/// Foursquare is U+F180 after Skype at U+F17E, so U+F17F has no field.
/// </summary>
public static string Foursquare = '\uf180'.ToString();
public static string Trello = '\uf181'.ToString();
public static string Female = '\uf182'.ToString();
public static string Male = '\uf183'.ToString();
public static string Gittip = '\uf184'.ToString();
public static string SunO = '\uf185'.ToString();
public static string MoonO = '\uf186'.ToString();
public static string Archive = '\uf187'.ToString();
public static string Bug = '\uf188'.ToString();
public static string Vk = '\uf189'.ToString();
public static string Weibo = '\uf18a'.ToString();
public static string Renren = '\uf18b'.ToString();
public static string Pagelines = '\uf18c'.ToString();
public static string StackExchange = '\uf18d'.ToString();
public static string ArrowCircleORight = '\uf18e'.ToString();
/// <summary>
/// ArrowCircleOLeft is U+F190, and ArrowCircleORight is U+F18E just above. Their Down and Up
/// partners are U+F01A and U+F01B, far away in the list.
/// </summary>
public static string ArrowCircleOLeft = '\uf190'.ToString();
public static string CaretSquareOLeft = '\uf191'.ToString();
public static string DotCircleO = '\uf192'.ToString();
public static string Wheelchair = '\uf193'.ToString();
public static string VimeoSquare = '\uf194'.ToString();
public static string Try = '\uf195'.ToString();
public static string PlusSquareO = '\uf196'.ToString();
/// <summary>
/// From here on the codes are not sequential; for example, Database is U+F1C0, which comes after
/// Slash at U+F198. Each entry is only as valid as the glyph the font defines at that point.
/// </summary>
public static string Database = '\uf1c0'.ToString();
/// <summary>
/// Slash is U+F198 and PlusSquareO is U+F196, so U+F197 has no field. Slash is the last entry whose
/// code falls right after its ascending neighbours.
/// </summary>
public static string Slash = '\uf198'.ToString();
/// <summary>
/// U+F298, U+F2C9 and U+F2BD lie above most of the catalogue. A font that stops at a lower code
/// point would show a fallback for these three entries only.
/// </summary>
public static string Form = '\uf298'.ToString();
/// <summary>
/// ThermometerHalf at U+F2C9 is the highest code in the class. Together with Glass at U+F000, it
/// bounds every value here between U+F000 and U+F2C9.
/// </summary>
public static string ThermometerHalf = '\uf2c9'.ToString();
public static string UserCircle = '\uf2bd'.ToString();
public static string Bomb = '\uf1e2'.ToString();
public static string Building = '\uf1ad'.ToString();
public static string Cubes = '\uf1b3'.ToString();
/// <summary>
/// Cube is U+F1B2 but is declared after Cubes at U+F1B3. As elsewhere in this tail, the declaration
/// order does not follow the codes.
/// </summary>
public static string Cube = '\uf1b2'.ToString();
public static string History = '\uf1da'.ToString();
public static string PieChart = '\uf200'.ToString();
/// <summary>
/// CartPlus is U+F217, separate from ShoppingCart at U+F07A and ShoppingBasket at U+F291. The three
/// names give three different strings.
/// </summary>
public static string CartPlus = '\uf217'.ToString();
/// <summary>
/// Duplicates HandORight, U+F0A4, so the two names render the same glyph.
/// </summary>
public static string PointRight = '\uf0a4'.ToString();
public static string Codepen = '\uf1cb'.ToString();
/// <summary>
/// AddressCard is U+F2BB, two below UserCircle at U+F2BD.
/// </summary>
public static string AddressCard = '\uf2bb'.ToString();
/// <summary>
/// Last entry, U+F254. A glyph that is added later needs its exact code point from the same icon
/// font.
/// </summary>
public static string HourGlass = '\uf254'.ToString();

    }
}
