using UnityEngine;

namespace EdgeBehaviour.Button
{
    // Its GameObjects (the button dot) are not children of the edge: shown with it and destroyed with it.
    public class EdgeConstructionDoubleGODestroy : EdgeConstructionDouble
    {
        public GameObject[] gameObjects;

        public EdgeConstructionDoubleGODestroy
            (IEdgeConstruction construction1,
            IEdgeConstruction construction2,
            GameObject[] gameObjects) : base(construction1, construction2)
        {
            this.gameObjects = gameObjects;
        }

        public override void Destroy()
        {
            base.Destroy();
            for (int i = 0; i < gameObjects.Length; i++)
                Object.Destroy(gameObjects[i]);
        }

        public override void Visable(bool isVisable)
        {
            base.Visable(isVisable);
            for (int i = 0; i < gameObjects.Length; i++)
                gameObjects[i].SetActive(isVisable);
        }
    }
}
