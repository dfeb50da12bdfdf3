/*
 * Character carousel helper. On Start it hooks EasyScrollView.orgEnd to step characterIndex and
 * subscribes SaveSelectedCharacter to the start button's gsEvent. It then renders each item
 * panel's CharacterSelcetInfo with its array index.
 */
using UnityEngine;

public class itemRenderer : MonoBehaviour
{
    public Camera uiCam;

    private CharacterSelectionView csView;

    private int characterIndex;

    //防止过度拖拽。
    private bool needWait;

    //滑动类。
    private EasyScrollView esView;

    public static itemRenderer instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        csView = GetComponent<CharacterSelectionView>();

        esView = GetComponent<EasyScrollView>();
        //赋值拖拽事件。
        esView.orgEnd += new OnRangeEnd(OnRangeEnd);

        // Relies on GAMEMENUBUTTONLISTENER.instance already being set by its Awake.
        GAMEMENUBUTTONLISTENER.instance.gsEvent += SaveSelectedCharacter;

        RenderItems();
    }

    public void OnRangeEnd(float unitWidth)
    {
        // A positive remainder moves the index back by one, so index 2 with 0.08 becomes 1.
        int direction = (unitWidth > 0) ? -1 : 1;
         
        characterIndex += direction;

        // Kept within 0 to characterCount minus 1.
        characterIndex = Mathf.Clamp(characterIndex, 0, StaticData.instance.characterCount - 1);
    }

    void Update()
    {
    }

    public void RenderItems()
    {
        GameObject[] itemPanels = csView.itemPanels;
         
        for (int i = 0; i < itemPanels.Length; i++)
        {
            CharacterSelcetInfo csInfo = itemPanels[i].GetComponent<CharacterSelcetInfo>();

            // A panel without the component is skipped, but i still advances, so each panel
            // renders with its own array index.
            if (!csInfo) continue;
            
            csInfo.RenderItem(i);
        }
    }

    //当启动游戏时保存所选择角色信息，进入游戏时加载该角色。
    public void SaveSelectedCharacter()
    {
        DataManager.instance.setSelectedCharacter(characterIndex);
    }
}
