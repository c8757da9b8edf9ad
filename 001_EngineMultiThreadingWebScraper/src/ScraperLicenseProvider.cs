using Engine.MultiThreading.Common;

/// <summary>
/// The licence check of the scraper's checked types, the same check as the engine's: it accepts
/// no key, because the shipped keys can't be had, so every checked type refuses on first use.
/// </summary>
public class ScraperLicenseProvider : AssemblyLicenseProvider
{
}
