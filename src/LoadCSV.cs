using System.IO;
using ZENDERIA;
using UnityEngine;

//优先级高
[DefaultExecutionOrder(-1)]
public class LoadCSV : SynchronizeBehavior
{
    public GameObject CellPre;
    public Transform content;
    private string[][] rows;
    protected override void Init()
    {
        //读取文件
        string[] read_lines = File.ReadAllText(Path.GetTempPath() + "csvOpt.csv").Replace("\r\n", "\n").Split('\n');
        rows = new string[read_lines.Length - 1][];
        //生成题目数量
        GameController.Count = rows.Length - 2;

        //学生信息
        string[] stu = read_lines[0].Split(',');
        StudentInfo.Name = stu[0];
        StudentInfo.Num = stu[1];

        //生成题目
        for (int i = 2; i < read_lines.Length - 1; i++)
        {
            rows[i - 2] = read_lines[i].Split(',');
            // One-based question number, shown as a prefix on the question text.
            int indexNum = i - 1;
            //题目
            string question = rows[i - 2][0];
            //A答案
            string A = rows[i - 2][1];
            //B
            string B = rows[i - 2][2];
            //C
            string C = rows[i - 2][3];
            //D
            string D = rows[i - 2][4];
            //正确答案
            string TrueAnswer = rows[i - 2][5];
            // Spawned under content with local placement kept; only question 1 is switched active
            // here.
            GameObject cellObject = Instantiate(CellPre, content, false);

            //显示第一道题
            if (indexNum == 1)
            {
                cellObject.SetActive(true);
            }
            //生成题目
            Cell cell = cellObject.GetComponent<Cell>();
            cell.question_text.text = indexNum + "、" + question;
            
            cell.A_text.text = A;
            
            cell.B_text.text = B;
            
            cell.C_text.text = C;
            
            cell.D_text.text = D;

            cell.TrueAnswer = TrueAnswer;
        }

    }


}
