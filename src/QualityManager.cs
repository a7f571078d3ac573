/// <summary>
/// Picks a graphics quality level from the device's processor count and graphics memory, applies it
/// through QualitySettings and tunes the active terrain to match. The chosen level is stored on the
/// single instance kept across scene loads. Start chooses it once from DataManager.quality and then
/// applies the terrain settings, and every later scene load applies them again. DebugInfo logs
/// device details along with the chosen level.
/// </summary>
[System.Serializable]
public class QualityManager : UnityEngine.MonoBehaviour {
    private int determinedLevel;
    [System.NonSerialized]
    private static QualityManager instance;
    public QualityManager() {
    }
    private void Awake() {
        if ((UnityEngine.Object)QualityManager.instance != (UnityEngine.Object)null) {
            this.enabled = false;
        } else {
            UnityEngine.Object.DontDestroyOnLoad((UnityEngine.Object)this.gameObject);
            QualityManager.instance = this;
        }
    }
    public virtual void Start() {
        QualityManager.DetermineLevel(DataManager.quality);
        this.SetTerrainQuality();
    }
    /// <summary>
    /// Each scene can have a different active terrain, so the settings are applied again after
    /// every load.
    /// </summary>
    public virtual void OnLevelWasLoaded(int level) {
        this.SetTerrainQuality();
    }
    public static void DetermineLevel(QualityConfig config) {
        int processorCount = UnityEngine.SystemInfo.processorCount;
        int graphicsMemorySize = UnityEngine.SystemInfo.graphicsMemorySize;
        // Walks the levels in list order and keeps the Index of the last entry whose processor and
        // memory minimums the device meets, stopping at the first entry it fails. Example: 4 cores
        // and 1024 MB with minimums (1, 256), (2, 512), (8, 2048) keep the second entry's Index.
        // Later entries are reached only if every earlier one passes, so requirements should rise
        // along the list. If the first entry fails, the previous value stays, which is 0 on a
        // fresh instance.
        for (int i = 0; i < config.levels.Count; i++) {
            if (processorCount >= config.levels[i].ProcesserCount && graphicsMemorySize >= config.levels[i].GraphicMemory) {
                QualityManager.instance.determinedLevel = config.levels[i].Index;
            } else {
                break;
            }
        }
        UnityEngine.QualitySettings.SetQualityLevel(QualityManager.instance.determinedLevel);
    }
    public virtual void SetTerrainQuality() {
        float num = 0.25f;
        float num2 = 0.5f;
        float num3 = 0.75f;
        UnityEngine.Terrain activeTerrain = UnityEngine.Terrain.activeTerrain;
        // Scenes without an active terrain are left unchanged.
        if ((bool)((UnityEngine.Object)activeTerrain)) {
            int num4 = this.determinedLevel;
            // Levels 0 and 1 share the cheapest settings: a large heightmap pixel error and no
            // detail objects.
            if (num4 == 0 || num4 == 1) {
                activeTerrain.heightmapMaximumLOD = 1;
                activeTerrain.heightmapPixelError = 200f;
                activeTerrain.detailObjectDensity = 0f;
            } else if (num4 == 2) {
                activeTerrain.heightmapMaximumLOD = (int)num;
                activeTerrain.heightmapPixelError = 150f;
                activeTerrain.detailObjectDensity = 0.25f;
            } else if (num4 == 3) {
                activeTerrain.heightmapMaximumLOD = (int)num2;
                activeTerrain.heightmapPixelError = 100f;
                activeTerrain.detailObjectDensity = 0.5f;
            } else if (num4 == 4) {
                activeTerrain.heightmapMaximumLOD = (int)num3;
                activeTerrain.heightmapPixelError = 50f;
                activeTerrain.detailObjectDensity = 0.75f;
            } else if (num4 == 5) {
                activeTerrain.heightmapMaximumLOD = 0;
                activeTerrain.heightmapPixelError = 0f;
                activeTerrain.detailObjectDensity = 1f;
            } else {
                // Any level outside 0 to 5 leaves the terrain as it was.
                return;
            }
        }
    }
    /// <summary>
    /// Logs device properties and the chosen level to the console.
    /// </summary>
    public virtual void DebugInfo() {
        UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("deviceModel=", UnityEngine.SystemInfo.deviceModel));
        UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("deviceName=", UnityEngine.SystemInfo.deviceName));
        UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("deviceType=", UnityEngine.SystemInfo.deviceType));
        UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("graphicsDeviceName=", UnityEngine.SystemInfo.graphicsDeviceName));
        UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("graphicsMemorySize=", UnityEngine.SystemInfo.graphicsMemorySize));
        UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("graphicsPixelFillrate=", UnityEngine.SystemInfo.graphicsPixelFillrate));
        UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("graphicsShaderLevel=", UnityEngine.SystemInfo.graphicsShaderLevel));
        UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("operatingSystem=", UnityEngine.SystemInfo.operatingSystem));
        UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("processorCount=", UnityEngine.SystemInfo.processorCount));
        UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("processorType=", UnityEngine.SystemInfo.processorType));
        UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("systemMemorySize=", UnityEngine.SystemInfo.systemMemorySize));
        UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("The game will be running at quality level ", this.determinedLevel));
    }
}
