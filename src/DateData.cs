using System;

//Klasse, welche Datum und Uhrzeit bereit stellt.
public class DateData
{
    long ticks;
    DateTime currentTimeUTC;
    DateTime currentTimeLocal;

    #region Constructors
    /// <summary>
    /// Der parameterlose Konstruktor ermittelt die aktuelle Zeit, ueberschreibt
    /// den Wert fuer Ticks und berechnet die lokale Zeit.
    /// </summary>
    public DateData()
    {
        // UtcNow is read once, so the local time and the ticks describe the same instant.
        this.currentTimeUTC = DateTime.UtcNow;
        this.currentTimeLocal = currentTimeUTC.ToLocalTime();
        this.ticks = currentTimeUTC.Ticks;
    }


    /// <summary>
    /// Hier werden die übergebenen Ticks als UTC-Zeit übernommen.
    /// </summary>
    public DateData(long inputticks)
    {
        this.ticks = inputticks;
        // Ticks are always read as UTC, so the stored value must come from GetUtcTicks or another
        // UTC source. A local tick value would be shifted by the zone offset.
        this.currentTimeUTC = new DateTime(ticks, DateTimeKind.Utc);
        this.currentTimeLocal = currentTimeUTC.ToLocalTime();
    }
    #endregion

    /// <summary>
    /// Methode zur Auffindung des lokalen Datums
    /// </summary>
    public string GetLocalizedDate()
    {
        // The short date and long time strings use the current culture, so the output differs
        // between machines.
        return currentTimeLocal.ToShortDateString();
    }

    /// <summary>
    /// Methode zur Auffindung der Lokalen Zeit
    /// </summary>
    public String GetLocalizedTime()
    {
        return currentTimeLocal.ToLongTimeString();
    }

    /// <summary>
    /// Methode zur Auffindung der UTC Ticks
    /// </summary>
    public long GetUtcTicks()
    {
        return ticks;
    }
}
