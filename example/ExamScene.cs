/*
 * Builds the exam scene in code: a root object holding the input manager, the controller with its
 * model and ray, a question template under the content, the CSV loader, a screenshot camera, the
 * game controller with its panels and buttons, and a raycast helper. Every object comes from
 * child, which finds or creates each segment of a path, so repeated paths share one object. add
 * puts a component on that object, aim also gives it layer UI, a box collider and a local
 * position, and button adds a click listener on top of aim. Build returns the instance with its
 * public fields set, so a caller can reach the main parts.
 */
using UnityEngine;
using UnityEngine.UI;
using ZENDERIA;

/// <summary>
/// Does the host's part that a Unity scene does for the exam: creates its objects, sets their
/// fields and wires its buttons. Everything that can be aimed at sits on layer UI at z = 5, in
/// front of the controller, which stands at the origin looking along +z.
/// </summary>
public class ExamScene
{
    /// <summary>
    /// Layer number that aim gives to every toggle and button it creates.
    /// </summary>
    public const int UI = 5;

    public GameObject root;
    public ZENDERIAManager manager;
    public MC_Controller controller;
    public Rh2Memory memory;
    public GameController game;
    public Transform content;

    public static ExamScene Build(string deviceScript, bool haveTracker = true, bool controller = true)
    {
        var s = new ExamScene { root = new GameObject("Scene") };
        s.manager = s.add<ZENDERIAManager>("ZENDERIAManager", s.root);
        // The manager reads the module name and the script path in its Start, so both must be set
        // here before the first frame runs.
        s.manager.deviceDriverModule = "ScriptDevice.so";
        s.manager.deviceDriverOption = deviceScript;
        s.manager.HaveTracker = haveTracker;
        s.manager.controllerOption = new ControlOption
        {
            bNavigation = true,
            bController = controller,
            iControllerTriggerButtonId = 0,
            iControllerMenuButtonId = 1,
        };

        // The controller and the children that MC_Controller looks up.
        s.controller = s.add<MC_Controller>("MC_Controller", s.root);
        // One call creates Controller and Model under it; the next call finds that Controller
        // again and adds Indicator beside Model.
        var model = s.child("Controller/Model", s.controller.gameObject);
        s.child("Controller/Indicator", s.controller.gameObject);
        s.add<MeshRenderer>("trigger", model);
        s.add<MeshRenderer>("menu", model);
        s.add<LineRenderer>("Controller/RAY", s.controller.gameObject);
        s.memory = s.controller.gameObject.AddComponent<Rh2Memory>();
        // Trigger events from the controller go to the Rh2Memory on the same object.
        s.controller.onTrigger.AddListener(s.memory.OnHandleTrigger);

        // The question template, child 0 of the content: its answers A-D lie under "Answers".
        var testPanel = s.child("TestPanel", s.root);
        s.content = s.child("Content", testPanel).transform;
        s.content.localPosition = new Vector3(0, 0, 5);
        var cell = s.add<Cell>("CellTemplate", s.content.gameObject);
        // The template is made inactive at once; LoadCSV receives it as CellPre below.
        cell.gameObject.SetActive(false);
        cell.question_text = s.add<Text>("Question", cell.gameObject);
        var answers = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            // The character arithmetic names them 'A' for i = 0 up to 'D' for i = 3. They sit at x
            // = -3, -1, 1, 3 and y = 1, so with colliders 1.5 wide the gaps are 0.5 and no two
            // overlap. After the first pass child finds the existing Answers object, so all four
            // share one parent.
            var toggle = s.aim<Toggle>(((char)('A' + i)).ToString(), s.child("Answers", cell.gameObject), new Vector3(2 * i - 3, 1, 0));
            answers[i] = s.add<Text>("Label", toggle.gameObject);
        }
        cell.A_text = answers[0];
        cell.B_text = answers[1];
        cell.C_text = answers[2];
        cell.D_text = answers[3];

        var load = s.add<LoadCSV>("LoadCSV", s.root);
        load.CellPre = cell.gameObject;
        load.content = s.content;

        var shot = s.add<screenShot>("Camera", s.root);
        shot.ne = shot.gameObject.AddComponent<Camera>();
        // The screenshot component gets a 320 by 240 rectangle starting at the corner.
        shot.eee = new Rect(0, 0, 320, 240);

        var scorePanel = s.child("ScorePanel", s.root);
        scorePanel.SetActive(false);
        var g = s.game = s.add<GameController>("GameController", s.root);
        g.ss = shot;
        g.content = s.content;
        g.TestPanel = testPanel;
        g.ScorePanel = scorePanel;
        g.slider = s.add<Slider>("Progress", testPanel);
        g.GoOnErrorText = s.add<Text>("GoOnErrorText", testPanel).gameObject;
        g.GoOnErrorText.SetActive(false);
        // The test panel stays at the origin, so these local positions at x = -2, 0, 2 and z = 5
        // also place the buttons in front of the controller.
        g.LestBtn = s.button("Last", testPanel, new Vector3(-2, -1, 5), g.LastBtnOnClick);
        g.nextBtn = s.button("Next", testPanel, new Vector3(0, -1, 5), g.NextBtnOnClick);
        s.button("GoOn", testPanel, new Vector3(2, -1, 5), g.GoOnBtnOnClick);
        s.button("Info", scorePanel, new Vector3(-1, -1, 5), g.InfoBtnOnClick);
        s.button("Quit", scorePanel, new Vector3(1, -1, 5), g.Quit);
        g.scoreText = s.add<Text>("Score", scorePanel);
        g.nameText = s.add<Text>("Name", scorePanel);
        g.numText = s.add<Text>("Num", scorePanel);
        g.publicText = s.add<Text>("PublicScore", s.root);
        g.publicNameText = s.add<Text>("PublicName", s.root);
        g.publicNumText = s.add<Text>("PublicNum", s.root);

        s.add<RayCastSet>("RayCastSet", s.root).mc_Controller = s.controller;
        return s;
    }

    /// <summary>The object at path under parent, made where it is missing.</summary>
    GameObject child(string path, GameObject parent)
    {
        // Each name is looked up with Transform.Find one level at a time, so an existing child is
        // reused and only missing levels are created. For example, "Controller/Model" yields
        // Controller, then Model under it.
        foreach (var name in path.Split('/'))
        {
            var t = parent.transform.Find(name);
            if (t == null)
            {
                t = new GameObject(name).transform;
                // Passing false keeps the new object's local position at zero rather than keeping
                // its world position.
                t.SetParent(parent.transform, false);
            }
            parent = t.gameObject;
        }
        return parent;
    }

    T add<T>(string path, GameObject parent) where T : Component
    {
        // AddComponent runs on every call, so a second add on the same path puts another component
        // on the same object.
        return child(path, parent).AddComponent<T>();
    }

    /// <summary>A component on an object that the controller's ray can hit.</summary>
    T aim<T>(string name, GameObject parent, Vector3 localPosition) where T : Component
    {
        var c = add<T>(name, parent);
        c.gameObject.layer = UI;
        // A thin box 1.5 wide and 0.8 high, so the ray can hit the object.
        c.gameObject.AddComponent<BoxCollider>().size = new Vector3(1.5f, 0.8f, 0.1f);
        c.transform.localPosition = localPosition;
        return c;
    }

    GameObject button(string name, GameObject parent, Vector3 position, UnityEngine.Events.UnityAction onClick)
    {
        var b = aim<Button>(name, parent, position);
        b.onClick.AddListener(onClick);
        return b.gameObject;
    }
}
