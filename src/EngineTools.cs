using System;

// Conversions between DateTime and the server's Delphi time (days since 1899-12-30).
public static class EngineTools
{
    private static readonly DateTime DelphiEpoch = new DateTime(1899, 12, 30);

    public static DateTime DelphiToCSharpTime(double t)
    {
        return DelphiEpoch.AddDays(t);
    }

    public static double CSharpToDelphiTime(DateTime t)
    {
        return (t - DelphiEpoch).TotalDays;
    }
}
