/*
 * A component whose two private parse methods, for JSON and for XML text, do nothing.
 */
using UnityEngine;

public class UI_Rank_NetWorkLoader : MonoBehaviour
{
  

    private void ParseJson(string json)
    {
    }

    private void ParseXml(string xml)
    {
    }
}
