/*
 * Tracks the selected character's hit points: Start scales baseLife by a stored per-character
 * count, Trip subtracts damage and plays a blood effect at the collider's screen position, and the
 * relive event refills life.
 */
using UnityEngine;

public class CharacterLifeListener : MonoBehaviour {

    public static CharacterLifeListener instance;
    public int baseLife = 10;
    private int totalLife, life;
    public string dict = "Blood";

    public int Life {
        get {
            return life;
        }
    }

    void Awake() {
        instance = this;
    }

    // Use this for initialization
    void Start() {
        int index = DataManager.instance.getSelectedCharacter();
        int add = PlayerPrefs.GetInt(dict + "Character" + index, 0);
        // A stored value of 2 with baseLife 10 gives (2+1)*10 = 30; with no stored key the total
        // is just baseLife.
        totalLife = (add + 1) * baseLife;
        life = totalLife;

        CharacterReliveListener.instance.rEvent += OnCharacterRelive;
    }

    public void Trip(int damage) {
        life -= damage;
        life = Mathf.Clamp(life, 0, totalLife);

        Vector3 screenPos = Camera.main.WorldToScreenPoint(collider.bounds.center);
        BloodListener.instance.StartBloodAnim(screenPos);
    }

    void OnCharacterRelive() {
        life = totalLife;
    }
}
