// Scene 0, the opening: the objects that live for the whole run, then the logo; GoMain opens "mainScene" when its animation ends.
using UnityEngine;
using UnityEngine.UI;
using static Example.Kit;

namespace Example
{
    public static class OpeningScene
    {
        public static void Build()
        {
            // The persistent objects are built before anything else in this scene.
            Persistent.Build();

            GameObject cam = Obj("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.transform.position = new Vector3(0f, 0f, -10f);
            Activate(cam);

            GameObject canvas = Obj("OpeningCanvas");
            // Uses the main scene's CanvasSize, so both canvases share one size.
            Add<RectTransform>(canvas).sizeDelta = MainScene.CanvasSize;
            canvas.AddComponent<Canvas>();

            // Thunder template with an Image and an AutoDestroy of 0.3, handed to Logo as its
            // one-entry thunders array.
            GameObject thunder = Prefab("Thunder");
            Add<RectTransform>(thunder);
            thunder.AddComponent<Image>();
            thunder.AddComponent<AutoDestroy>().duration = 0.3f;
            Logo logo = UI("Logo", canvas.transform, typeof(Image)).AddComponent<Logo>();
            Set(logo, "thunders", new[] { thunder });

            GameObject opening = UI("Opening", canvas.transform);
            // The Animator stored on GoMain is on the same Opening object.
            GoMain goMain = opening.AddComponent<GoMain>();
            Set(goMain, "openingAnim", opening.AddComponent<Animator>());

            Activate(canvas);
        }
    }
}
