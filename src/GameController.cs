/*
 * Runs the quiz screen for the question cells under content, where child 0 is skipped and child i
 * holds question i. The next and previous buttons change index, show only that child, hide the
 * button at either end and tween the slider to index/Count. Submitting requires every cell to be
 * answered. It then scores out of 100, fills both score panels from StudentInfo, saves a
 * screenshot and writes a CSV record into the ScreenShot folder under Application.dataPath.
 * InfoBtnOnClick opens that folder in Explorer.
 */
using DG.Tweening;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Text;
using ZENDERIA;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : SynchronizeBehavior
{
    public screenShot ss;
    public Transform content;
    public Slider slider;
    public GameObject nextBtn;
    public GameObject LestBtn;
    public GameObject GoOnErrorText;
    public Text scoreText;
    public Text publicText;
    public Text nameText;
    public Text publicNameText;
    public Text numText;
    public Text publicNumText;
    /// <summary>
    /// Question count, written by LoadCSV.Init; the slider and button checks here divide by it and
    /// compare against it.
    /// </summary>
    public static int Count;
    private string local_path;
    public GameObject TestPanel;
    public GameObject ScorePanel;


    //当前判断的题目标准答案
    private string answer;

    //学生作答
    private string my_answer;

    private bool IsRight;

    /// <summary>
    /// One-based position of the visible question, which is also its child index under content.
    /// </summary>
    int index = 1;
    protected   override void Init()
    {
        local_path = Path.Combine(Application.dataPath, "ScreenShot");
        // The 1f forces float division; with index 2 and Count 5 the slider tweens to 0.4 over one
        // second.
        slider.DOValue(index / (Count * 1f), 1);
        // The Next button is hidden on the last question, so index never passes Count through it.
        if (index + 1 > Count)
        {
            nextBtn.SetActive(false);
        }
        else
        {
            nextBtn.SetActive(true);
        }
        if (index - 1 <= 0)
        {
            LestBtn.SetActive(false);
        }
        else
        {
            LestBtn.SetActive(true);
        }

    }




    /// <summary>
    /// Shows the previous button first, because leaving question 1 always makes going back
    /// possible.
    /// </summary>
    public void NextBtnOnClick()
    {
        LestBtn.SetActive(true);
        index++;
        slider.DOValue(index / (Count * 1f), 1);
        for (int i = 0; i < content.childCount; i++)
        {
            content.GetChild(i).gameObject.SetActive(false);
        }
        // Every child is hidden first, so only the new question stays visible.
        content.GetChild(index).gameObject.SetActive(true);
        if (index + 1 > Count)
        {
            nextBtn.SetActive(false);
        }
        else
        {
            nextBtn.SetActive(true);
        }
    }
    public void LastBtnOnClick()
    {
        nextBtn.SetActive(true);
        index--;
        // The Back button is hidden once index reaches question 1.
        if (index <= 1)
        {
            LestBtn.SetActive(false);
        }
        else
        {
            LestBtn.SetActive(true);
        }
        slider.DOValue(index / (Count * 1f), 1);
        for (int i = 0; i < content.childCount; i++)
        {
            content.GetChild(i).gameObject.SetActive(false);
        }
        content.GetChild(index).gameObject.SetActive(true);
    }

    //交卷
    public void GoOnBtnOnClick()
    {
        int rightCount = 0;
        float score = 0;
        // Each question is worth an equal share; with 3 questions each is 33.33.
        float ScoreValue = 100f / (content.childCount - 1);
        for (int i = 1; i < content.childCount; i++)
        {
            // A single unanswered question stops submission, shows the warning for two seconds,
            // and writes nothing.
            if (!content.GetChild(i).GetComponent<Cell>().IsAnswer)
            {
                GoOnErrorText.SetActive(true);
                Invoke("HideGoOnErrorText", 2.0f);
                return;
            }
            else
            {
                if (content.GetChild(i).GetComponent<Cell>().gotit)
                {
                    score = score + ScoreValue;
                    rightCount++;
                }
            }
        }
        // With all 3 correct the shares add to 99.99, so a perfect run is set to exactly 100 here.
        if (rightCount == content.childCount - 1)
        {
            score = 100f;
        }
        nameText.text = StudentInfo.Name;
        publicNameText.text = StudentInfo.Name;
        numText.text = StudentInfo.Num;
        publicNumText.text = StudentInfo.Num;
        // The cast truncates, so two of three correct (66.66) shows as 66.
        scoreText.text = ((int)score).ToString();
        publicText.text = scoreText.text;
        TestPanel.SetActive(false);
        ScorePanel.SetActive(true);

        // Builds the name from student name, number and unpadded local date and time parts, ending
        // in .jpg.
        string file =StudentInfo.Name + "_" + StudentInfo.Num + "_" + System.DateTime.Now.Year + "年" + System.DateTime.Now.Month + "月" + System.DateTime.Now.Day + "日" + System.DateTime.Now.Hour + "时" + System.DateTime.Now.Minute + "分" + System.DateTime.Now.Second + "秒" + ".jpg";
        // The screenshot comes first because screenshor creates the ScreenShot folder if it is
        // missing, and CSVInit then writes into that folder.
        ss.screenshor(file);
        // The CSV name reads DateTime.Now again, so its seconds can differ from the screenshot's.
        CSVInit((int)score);

    }

    public void InfoBtnOnClick()
    {
        OpenDirectory(local_path);
    }
    /// <summary>
    /// Converts forward slashes to backslashes for Explorer, returns on an empty path, logs and
    /// returns when the folder is missing, and quotes the path so spaces survive.
    /// </summary>
    public static void OpenDirectory(string path)
    {
        if (string.IsNullOrEmpty(path)) { return; }
        path = path.Replace("/", "\\");
        if (!Directory.Exists(path))
        {
            UnityEngine.Debug.LogError("No Directory: " + path);
            return;
        }
        Process.Start("explorer.exe", "\"" + path + "\"");
    }


    /// <summary>
    ///  隐藏未答完提示
    /// </summary>
    void HideGoOnErrorText()
    {
        GoOnErrorText.SetActive(false);
    }


    public void Quit()
    {
        Application.Quit();
    }

    //在对应目录生成一个以考生姓名生成CSV测试记录文件
    public void CSVInit(int score)
    {
        string path = Path.Combine(local_path,StudentInfo.Name+"_"+StudentInfo.Num+"_"+System.DateTime.Now.Year+"年"+System.DateTime.Now.Month+"月"+System.DateTime.Now.Day+"日"+System.DateTime.Now.Hour+"时"+System.DateTime.Now.Minute+"分"+System.DateTime.Now.Second+"秒"+".csv");
        bool isExist;
        //如果文件不存在
        if (!File.Exists(path))
        {
            isExist = false;
        }
        else
        {
            isExist = true;
        }
        // The second argument is append, so an existing file with the same name is extended rather
        // than overwritten.
        StreamWriter streamWriter = new StreamWriter(path, isExist, System.Text.Encoding.UTF8);
        //写入信息
        streamWriter.Write("考生姓名,");
        streamWriter.Write(StudentInfo.Name + "\r\n");
        streamWriter.Write("考生学号,");
        streamWriter.Write(StudentInfo.Num + "\r\n");
        streamWriter.Write("考生分数,");
        streamWriter.Write(score + "\r\n");
        streamWriter.Write("题号,");
        streamWriter.Write("考生答案,");
        streamWriter.Write("正确答案,");
        streamWriter.Write("是否正确\r\n");

        // Writes one row per question: number, student answer, correct answer and a correct/wrong
        // label taken from gotit.
        for (int i = 1; i < content.childCount; i++)
        {
            answer = content.GetChild(i).GetComponent<Cell>().TrueAnswer;
            my_answer = content.GetChild(i).GetComponent<Cell>().myAnswer;
            IsRight = content.GetChild(i).GetComponent<Cell>().gotit;

            string IsRightText = IsRight ? "正确" : "错误";

            streamWriter.Write(i + ",");
            streamWriter.Write(my_answer + ",");
            streamWriter.Write(answer + ",");
            streamWriter.Write(IsRightText + "\r\n");
        }
        // Flush then Close release the file, so it can be opened while the game runs.
        streamWriter.Flush();
        streamWriter.Close();
    }
}
