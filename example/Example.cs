/*
 * Prints each argument's install location, looking up brace-prefixed arguments by product code,
 * others by name.
 */
#:project ../src/MsiUtils.csproj
using MsiUtils;

foreach (string arg in args)
{
    string location = arg.StartsWith('{') ? MSIUtils.GetProductInstallLocation(arg) : MSIUtils.GetProductInstallLocationByProductName(arg);
    Console.WriteLine($"{arg}: {location ?? "not installed"}");
}
