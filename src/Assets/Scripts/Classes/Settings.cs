using System;

public class Settings
{
    public static Settings current = new Settings();

    public GameLevel gameLevel = GameLevel.easy;
    public GraphicLevel graphicLevel = GraphicLevel.high;

    // defaults when nothing was saved
    public static void Load()
    {
        try
        {
            current = DataFile.LoadClass<Settings>("settings");
        }
        catch (Exception)
        {
            current = new Settings();
        }
    }

    // a failure throws: Menu_Ayarlar shows it
    public static void Save()
    {
        DataFile.SaveClass("settings", current);
    }
}
