/*
 * Holds the stadium scene, loads Game.scene additively on Start, and swaps grass, goal net and
 * advertising panel textures by skin id.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StadiumController : MonoBehaviour
{
    public static StadiumController current;

    void Awake()
    {
        current = this;
    }

    public Terrain terrain;
    public Renderer[] goalNets;

    void Start()
    {
        SceneManager.LoadScene(Game.scene, LoadSceneMode.Additive);
    }

    /// <summary>
    /// The changed prototypes are assigned back to the terrain, refreshed and flushed. Editing the
    /// returned array alone would not update the terrain.
    /// </summary>
    public void SetGrassTexture(int skinId1, int skinId2)
    {
        SplatPrototype[] prototypes = terrain.terrainData.splatPrototypes;
        prototypes[0].texture = DataFile.LoadResTexture("textures/grass_1_" + skinId1) as Texture2D;
        prototypes[1].texture = DataFile.LoadResTexture("textures/grass_2_" + skinId2) as Texture2D;
        terrain.terrainData.splatPrototypes = prototypes;
        terrain.terrainData.RefreshPrototypes();
        terrain.Flush();
    }

    /// <summary>
    /// Expects three net renderers. The first and third get the net_1 texture.
    /// </summary>
    public void SetGoalNetTexture(int skinId)
    {
        goalNets[0].material.mainTexture = DataFile.LoadResTexture("textures/net_1_" + skinId);
        goalNets[1].material.mainTexture = DataFile.LoadResTexture("textures/net_2_" + skinId);
        goalNets[2].material.mainTexture = DataFile.LoadResTexture("textures/net_1_" + skinId);
    }

    /// <summary>
    /// The panel is found as a direct child named "panel0" followed by the id.
    /// </summary>
    public void SetAdvPanelTexture(int panelId, string textureFile)
    {
        transform.Find("panel0" + panelId).GetComponent<Renderer>().material.mainTexture = DataFile.LoadResTexture("textures/" + textureFile);
    }
}
