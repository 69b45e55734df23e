/*
 * Fills the rest of the battle-prepare window and adds the Train entry to the building menu. It
 * fetches the same BuildFunction and BattlePrepare panels as the town layout. It reads back the
 * navigation buttons and toggles that layout created, then lays out the Train, Base and Magic
 * views and their icon models under "Window".
 */
using UnityEngine;

/// <summary>
/// The battle-prepare window's other views and controls: the Train view with its troop icon and
/// queue row models at the paths the guide's barracks lesson names, the Magic view, the Base view,
/// the toggles and the barracks steps; and the chosen barracks' Train button in the building menu.
/// </summary>
public static partial class GameScene
{
    static partial void LayoutTrain(GameObject panelRoot)
    {
        BuildFunctionController function = Panel<BuildFunctionController>(panelRoot, EUiPanel.BuildFunction);
        // The Train entry is at "Table/_10Train", next to the menu buttons laid out for the town.
        function.ButtonTrain = Button(function.gameObject, "Table/_10Train");

        BattlePrepareController prepare = Panel<BattlePrepareController>(panelRoot, EUiPanel.BattlePrepare);
        // transform.Find returns null for a missing child, so a missing "Window" fails right here
        // when gameObject is read.
        GameObject window = prepare.transform.Find("Window").gameObject;
        // laid adds nothing. It reads a UIButton already on the child at the path, so it returns
        // null when no such component exists there.
        System.Func<string, UIButton> laid = path => window.transform.Find(path).GetComponent<UIButton>();
        prepare.ButtonPrevious = laid("ButtonPrevious");
        prepare.ButtonNext = laid("ButtonNext");
        prepare.ToggleBase = laid("TableToggle/Toggle-1-Base");
        prepare.ToggleTrain = laid("TableToggle/Toggle-2-Train_1");
        prepare.ToggleHeroThrone = laid("TableToggle/Toggle-5-HeroThrone_1");
        prepare.Base = Child(window, "Base");

        // The Train controller goes on the window's "Train" child and is stored on prepare.
        TrainController train = prepare.Train = Child(window, "Train").AddComponent<TrainController>();
        GameObject trainWindow = Child(train.gameObject, "Window1");
        train.TableMonster = Child(trainWindow, "TableMonster").AddComponent<UITable>();
        // The monster icon model is a button under TableMonster. Its face, cost, time and info
        // parts are its children.
        train.MonsterIconModel = Button(train.TableMonster.gameObject, "MonsterIcon").gameObject;
        Child(train.MonsterIconModel, "Face").AddComponent<UISprite>();
        Child(train.MonsterIconModel, "LabelCost").AddComponent<UILabel>();
        Child(train.MonsterIconModel, "LabelTime").AddComponent<UILabel>();
        Button(train.MonsterIconModel, "ButtonInfo");
        train.TableTraining = Child(trainWindow, "TableTraining").AddComponent<UITable>();
        // The training row model sits under TableTraining and has only a face and a count label.
        train.TrainingIconModel = Button(train.TableTraining.gameObject, "TrainingIcon").gameObject;
        Child(train.TrainingIconModel, "Face").AddComponent<UISprite>();
        Child(train.TrainingIconModel, "LabelNumber").AddComponent<UILabel>();
        train.LabelPopulation = Child(trainWindow, "LabelPopulation").AddComponent<UILabel>();
        train.LabelTime = Child(trainWindow, "LabelTime").AddComponent<UILabel>();
        Button(trainWindow, "ButtonHelp");
        Button(trainWindow, "ButtonFinishNow");

        prepare.Magic = Child(window, "Magic");
        prepare.LabelMagicPoint = Child(prepare.Magic, "LabelPoint").AddComponent<UILabel>();
        prepare.TableMagic = Child(prepare.Magic, "TableMagic").AddComponent<UITable>();
        // The magic icon model is read from the magic table's "MagicIcon" child, and its sprite is
        // on that model's "Icon" child.
        prepare.MagicIconModel = Child(prepare.TableMagic.gameObject, "MagicIcon");
        Child(prepare.MagicIconModel, "Icon").AddComponent<UISprite>();
    }
}
