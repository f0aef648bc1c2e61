/*
 * Exposes six serialized TextMeshPro text fields, a player label and a score label for each of
 * three places.
 */
using TMPro;
using UnityEngine;

public class ScoreLabelManager : MonoBehaviour
{
    public TextMeshProUGUI winningPlayer;
    public TextMeshProUGUI secondPlayer;
    public TextMeshProUGUI thirdPlayer;

    public TextMeshProUGUI winningScore;
    public TextMeshProUGUI secondScore;
    public TextMeshProUGUI thirdScore;
}
