/*
 * Appends every Unity log message to a text file in the resource folder, tagged with its log type,
 * from Awake until OnDestroy unhooks the handler.
 */
using System.IO;
using UnityEngine;

/// <summary>Copies every log line to OutLog.txt under DBManager.V_ResPath.</summary>
public class OutLog : MonoBehaviour
{
    private string m_Path;

    void Awake()
    {
        m_Path = Path.Combine(GetComponent<DBManager>().V_ResPath, "OutLog.txt");
        Application.logMessageReceived += HandleLog;
    }

    void OnDestroy()
    {
        Application.logMessageReceived -= HandleLog;
    }

    void HandleLog(string condition, string stackTrace, LogType type)
    {
        // Only the message goes to the file, not the stack trace, one line per message.
        File.AppendAllText(m_Path, "[" + type + "] " + condition + "\n");
    }
}
