/// <summary>
/// The elevator's view as ElevatorView offers it.
/// </summary>
public interface IElevatorView
{
    LevelButtonView LevelButtonView { get; }
    /// <summary>
    /// These flags are write-only: a caller pushes state into the view and can't read it back.
    /// </summary>
    bool HasManagerAssigned { set; }
    bool TutorialUnlocked { set; }
    bool EmptyManagerVisible { set; }
    bool UpgradeButtonVisible { set; }
    bool TutorialArrowVisible { set; }
    void LoadGoldAnimation(float time);
    void MoveToPosition(float positionY, float time);
    void MoveToTop(float time);
    /// <summary>
    /// Takes whole long amounts, unlike the BigDecimal used for coins elsewhere.
    /// </summary>
    void SetGoldAmount(long goldAmount, long maxGold);
    void SetPosition(float posY);
    void SetPositionToTop();
    void UnloadGoldAnimation(float time);
    void UpdateGoldAnimationLength(float newTime);
}
