using MVVM.Interfaces;
using Microsoft.Win32;
using static System.Net.WebRequestMethods;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Data.SQLite;
using Database;
using SATOEngine;
using Domain;
using Domain;
using ClosedXML.Excel;
using DataTypes.Enums;

using System.Printing;
using System.Windows;

namespace MVVM.Print
{
    internal partial class PATRaport2 : PrintMain, IPrintRaport
    {
    }
}
