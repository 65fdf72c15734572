using UnityEngine;

/// <summary>
/// Unity serializes the public array, so Inspector values replace this default.
/// </summary>
public class ZooInformation : MonoBehaviour {

    //escala 3 [ 1 2 3 4 5] 
    //[0] Classe,  [1] ReproductionRate, [2] NutritionType, [3] FoodWeb, [4] MoreInfo

    public int[] zooInformation = new int[5];
}
