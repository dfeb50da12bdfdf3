/*
 * Fills three TrainItemInfo slots before the base Start runs: coinAward at front and back and a
 * random entry of allAwards in the middle, each on a randomly picked left or right routine.
 */
using UnityEngine;

public class RoutineAndAwardRandom : TrainLevelListener
{
    public GameObject coinAward;
    public GameObject[] allAwards;

    void Start()
    {
        fixedItems=new TrainItemInfo[3];
        int randomFrontLay = Random.Range(0, allAwards.Length);
        GameObject fLayObject = allAwards[randomFrontLay];

        fillItem(0,coinAward);

        // allAwards must hold at least one entry, or the indexing throws.
        int randomBackLay = Random.Range(0,allAwards.Length);
        GameObject bLayObject = allAwards[randomBackLay];
        fillItem(2, coinAward);
        
        fillItem(1,bLayObject);

        base.Start();
    }
    public void fillItem(int index,GameObject award)
    {
        fixedItems[index]=new TrainItemInfo();
        fixedItems[index].layObject=award;
        // Random.value lies in [0,1], so each side is picked about half the time.
        fixedItems[index].leftRoutine = (Random.value < 0.5f) ? true : false;
        // The index maps to front, middle or back; any other index leaves pType at its default.
        switch (index)
        {
            case 0:
                fixedItems[index].pType=positionType.PositionFront;
                break;
            case 1:
                fixedItems[index].pType=positionType.PositionMiddle;
                break;
            case 2:
                fixedItems[index].pType=positionType.PositionBack;
                break;
        }
    }
}
