using UnityEngine;

public class scr_cs_space : MonoBehaviour
{
    public string Name = string.Empty;
    public scr_cs_gamemanager GameManager;
    public GameObject NextSpace;
    public GameObject PreviousSpace;
    public float NormalizedTime;
    public GameObject[] Entrances;

    // Script Caching
    scr_cs_brigadier BrigadierComponent;
    
	void Start()
    {
        BrigadierComponent = GameManager.Brigadier.GetComponent<scr_cs_brigadier>();
    }

    void Update()
    {
        
    }

    /* Handling the Brigadier(tm) */
    public void SpaceChange()
    {
        // Nothing to do while the brigadier is inactive or has no chase target.
        if (!BrigadierComponent.gameObject.active || !BrigadierComponent.ChaseObject)
            return;

        GameObject ChaseObj = BrigadierComponent.ChaseObject;

        // See if chase object is the current player
        if (ChaseObj.name == GameManager.CurrentPlayer.name)
        {
            // Find the player we should follow
            for (int i = 0; i < GameManager.Players.transform.childCount; i++)
            {
                // While following the moving player, another player on this space becomes the
                // target. There is no break, so the last match in child order wins.
                scr_cs_player PlayerObj = GameManager.Players.transform.GetChild(i).GetComponent<scr_cs_player>();

                // If this is us, go next
                if (PlayerObj.gameObject.name == GameManager.CurrentPlayer.name) continue;

                // We have a new chase object
                if (PlayerObj.CurrentSpace.name != gameObject.name) continue;

                BrigadierComponent.SetChaseObject(PlayerObj.gameObject);
            }
        }
        else
        {
            // While chasing someone else, the Brigadier returns to the current player when the
            // chased player stands on this space.
            scr_cs_player PlayerObj = ChaseObj.GetComponent<scr_cs_player>();
            if (PlayerObj.CurrentSpace.name == gameObject.name)
                BrigadierComponent.SetChaseObject(GameManager.CurrentPlayer);
        }
    }
}
