// Scene 2, "gameScene", and scene 3, the boss demo that UIMainManager.GameGoVideo opens: placeholders for now (the board,
// the ball and the enemies are a later issue). They load, say which stage was chosen and lead back to the menu.
using UnityEngine;
using static Example.Kit;

namespace Example
{
    public static class GameScene
    {
        public static void Build()
        {
            GameObject cam = Obj("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.transform.position = new Vector3(0f, 0f, -10f);
            Activate(cam);

            GameObject canvas = Obj("GameCanvas");
            Add<RectTransform>(canvas).sizeDelta = MainScene.CanvasSize;
            canvas.AddComponent<Canvas>();
            MyData data = PlayerInfo.Instance.myData;
            string stage = data.selectedStageMode == StageMode.Boss ? "BOSS " + PlayerInfo.Instance.stageSelect : "STAGE " + PlayerInfo.Instance.stageSelect;
            MainScene.Text("StageName", canvas.transform, stage);
            GameObject home = UI("GoHome", canvas.transform);
            home.AddComponent<GoTo>();
            home.SetActive(false);
            MainScene.Button(UI("HomeButton", canvas.transform), () => home.SetActive(true));
            Activate(canvas);
        }
    }
}
