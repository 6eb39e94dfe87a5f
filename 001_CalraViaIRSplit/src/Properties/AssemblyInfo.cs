using System.Reflection;
using System.Runtime.CompilerServices;

// The version Help > About shows; Help > Supported versions gives IrSplit the same.
[assembly: AssemblyVersion("1.0.0.0")]

// The tests check the program's name rules, which are internal.
[assembly: InternalsVisibleTo("CalraVia.IRSplit.Tests")]
