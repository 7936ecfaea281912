using UnityEngine;

/// <summary>
/// Instantiert gameObjects på en poulations måde. Den undgår å ødelegge og gennskabe
/// gameObjecter. Den gennskaber ved å bare lave gameObjecter aktiv og sat til passende 
/// positon og rotation.
/// 
/// Den bruke en intern liste til å hente objecterne fra.
/// </summary>
public class GameObjectPollerWithScale : GameObjectPoller
{
    protected ScaleController scaleController;

    public GameObjectPollerWithScale(GameObject prefab, ScaleController scaleController) : base(prefab)
    {
        this.scaleController = scaleController;
    }

    public GameObjectPollerWithScale(GameObject prefab, Transform parent, ScaleController scaleController) : base(prefab, parent)
    {
        this.scaleController = scaleController;
    }

    public override GameObject Instantiate(Vector3 position, Quaternion rotation)
    {
        Transform t;

        for (int i = 0; i < gameObjectsPoll.Count; i++)
        {
            if (!gameObjectsPoll[i].activeSelf)
            {
                gameObjectsPoll[i].SetActive(true);
                t = gameObjectsPoll[i].transform;
                t.position = position;
                t.rotation = rotation;

                return gameObjectsPoll[i];
            }
        }

        GameObject output = GameObject.Instantiate(prefab);
        t = output.transform;
        t.SetParent(parent, false);
        t.position = position;
        t.rotation = rotation;

        t.localScale = t.localScale * scaleController.Scale;

        gameObjectsPoll.Add(output);
        return output;
    }
}
