/*
 * Shared base for manager view models. It defines integer codes for a manager's skill state, for
 * stand and wave animations, and for level steps. getManagerStatus turns a manager image id into a
 * starting animation pair and a step. It stores these in three protected fields instead of
 * returning them, so it has to run before anything reads those fields.
 */
using UnityEngine;

public abstract class BaseManagerViewModel : AbstractViewModel
{
    /// <summary>
    /// Skill-state codes: 0 means no manager, 1–2 an idle discount or accelerate skill, 3–4 a
    /// running skill, and 5–6 a cooling skill. CarGameModel.UpdateManagerData picks one of these
    /// and posts it with msg.manager.status.change.
    /// </summary>
    public const int MANAGER_NO = 0;
    public const int MANAGER_DISCOUNT_NORMAL = 1;
    public const int MANAGER_ACCELERATE_NORMAL = 2;
    public const int MANAGER_DISCOUNT_ACTIVE = 3;
    public const int MANAGER_ACCELERATE_ACTIVE = 4;
    public const int MANAGER_DISCOUNT_COOLING = 5;
    public const int MANAGER_ACCELERATE_COOLING = 6;

    public const string MANAGER_ANIMATOR_SIGN = "Manager";

    public const int STATUS_EMPLY = 1;

    /// <summary>
    /// Animation ids come in stand/wave pairs for the FEMALE, MALE and MAN kinds, four tiers each,
    /// and every wave id is its stand id plus one.
    /// </summary>
    public const int FEMALE_STAND = 2;
    public const int FEMALE_WAVE = 3;

    public const int FEMALE_SENIOR_STAND = 4;
    public const int FEMALE_SENIOR_WAVE = 5;

    public const int FEMALE_MIDDLE_STAND = 6;
    public const int FEMALE_MIDDLE_WAVE = 7;

    public const int FEMALE_PRIMARY_STAND = 8;
    public const int FEMALE_PRIMARY_WAVE = 9;

    public const int MALE_STAND = 10;
    public const int MALE__WAVE = 11;

    public const int MALE_SENIOR_STAND = 12;
    public const int MALE_SENIOR_WAVE = 13;

    public const int MALE_MIDDLE_STAND = 14;
    public const int MALE_MIDDLE_WAVE = 15;

    public const int MALE_PRIMARY_STAND = 16;
    public const int MALE_PRIMARY_WAVE = 17;

    public const int MAN_STAND = 18;
    public const int MAN_WAVE = 19;

    public const int MAN_SENIOR_STAND = 20;
    public const int MAN_SENIOR_WAVE = 21;

    public const int MAN_MIDDLE_STAND = 22;
    public const int MAN_MIDDLE_WAVE = 23;

    public const int MAN_PRIMARY_STAND = 24;
    public const int MAN_PRIMARY_WAVE = 25;

    /// <summary>
    /// Step per tier: primary 6, middle 4, senior 2, so a higher tier gets a smaller step.
    /// </summary>
    public const int PRIMARY_LEVEL = 6;
    public const int MIDDLE_LEVEL = 4;
    public const int SENIOR_LEVEL = 2;

    /// <summary>
    /// Protected so derived view models can read what getManagerStatus chose.
    /// </summary>
    protected int curOriginalStand;
    protected int curOriginalWave;
    protected int step;

    public void getManagerStatus(int imageId)
    {
        // Ids come in groups of three: 1–3 use the MAN pair, 4–6 FEMALE and 7–9 MALE. Within a
        // group the ids get PRIMARY_LEVEL, MIDDLE_LEVEL and SENIOR_LEVEL in turn. For example,
        // imageId 5 gives FEMALE_STAND, FEMALE_WAVE and step 4.
        switch (imageId)
        {
            case 1:
                curOriginalStand = MAN_STAND;
                curOriginalWave = MAN_WAVE;
                step = PRIMARY_LEVEL;
                break;

            case 2:
                curOriginalStand = MAN_STAND;
                curOriginalWave = MAN_WAVE;
                step = MIDDLE_LEVEL;
                break;

            case 3:
                curOriginalStand = MAN_STAND;
                curOriginalWave = MAN_WAVE;
                step = SENIOR_LEVEL;
                break;

            case 4:
                curOriginalStand = FEMALE_STAND;
                curOriginalWave = FEMALE_WAVE;
                step = PRIMARY_LEVEL;
                break;

            case 5:
                curOriginalStand = FEMALE_STAND;
                curOriginalWave = FEMALE_WAVE;
                step = MIDDLE_LEVEL;
                break;

            case 6:
                curOriginalStand = FEMALE_STAND;
                curOriginalWave = FEMALE_WAVE;
                step = SENIOR_LEVEL;
                break;

            case 7:
                curOriginalStand = MALE_STAND;
                curOriginalWave = MALE__WAVE;
                step = PRIMARY_LEVEL;
                break;

            case 8:
                curOriginalStand = MALE_STAND;
                curOriginalWave = MALE__WAVE;
                step = MIDDLE_LEVEL;
                break;

            case 9:
                curOriginalStand = MALE_STAND;
                curOriginalWave = MALE__WAVE;
                step = SENIOR_LEVEL;
                break;
            // Any other id, including 0 or a negative one, changes nothing, and the fields keep
            // the values from the last call.
            default:
                break;
        }
    }
}
