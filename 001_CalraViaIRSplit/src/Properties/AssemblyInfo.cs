using System.Runtime.CompilerServices;

// The tests check the program's name rules, which are internal.
[assembly: InternalsVisibleTo("CalraVia.IRSplit.Tests")]
