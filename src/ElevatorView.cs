/*
 * MonoBehaviour that holds the elevator's UI references and implements IElevatorView without
 * effect. Each setter discards its value, LevelButtonView returns null, and every movement,
 * position and gold animation method has an empty body.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ElevatorView : MonoBehaviour, IElevatorView
{
    /// <summary>
    /// SerializeField adds nothing on public fields, since Unity serializes those anyway.
    /// </summary>
    [SerializeField] public GameObject Elevator;
    [SerializeField] public TextMeshProUGUI elevatorText;
    [SerializeField] public Image progress;
    public Button upgrade;
    public TextMeshProUGUI needCoin;
    public TextMeshProUGUI grade;
    public TextMeshProUGUI elevatorSpeed;
    public Button ElevatorButton;
    public Slider cashProgressBar;
    public Sprite[] sprites;

    // Start is called before the first frame update
    void Start()
    {
    }

    public LevelButtonView LevelButtonView
    {
        // Always null, so any caller going through IElevatorView gets no button view.
        get { return null; }
    }

    /// <summary>
    /// These properties are write-only: the values passed in are discarded and cannot be read back.
    /// </summary>
    public bool HasManagerAssigned
    {
        set { }
    }

    public bool TutorialUnlocked
    {
        set { }
    }

    public bool EmptyManagerVisible
    {
        set { }
    }

    public bool UpgradeButtonVisible
    {
        set { }
    }

    public bool TutorialArrowVisible
    {
        set { }
    }

    public void LoadGoldAnimation(float time)
    {
    }

    public void MoveToPosition(float positionY, float time)
    {
    }

    public void MoveToTop(float time)
    {
    }

    public void SetGoldAmount(long goldAmount, long maxGold)
    {
    }

    public void SetPosition(float posY)
    {
    }

    public void SetPositionToTop()
    {
    }

    public void UnloadGoldAnimation(float time)
    {
    }

    public void UpdateGoldAnimationLength(float newTime)
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
