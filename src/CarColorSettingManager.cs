/// <summary>
/// The paint sets of a car model (five colours each), read from the colour setting tables by
/// car id.
/// </summary>
public static class CarColorSettingManager
{
    public static SysCarHighModelColorSettings InitCarHighModelColorSetting(int carId)
    {
        return LocalDataService.GetSysCarHighModelColorSettingsById(carId);
    }

    public static SysCarLowModelColorSettings InitCarLowModelColorSetting(int carId)
    {
        return LocalDataService.GetSysCarLowModelColorSettingsById(carId);
    }
}
