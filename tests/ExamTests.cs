using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ExamTests
{
    [Fact]
    public void LoadCSV_MakesOneQuestionPerLineFromTheTemplate()
    {
        using (var exam = new Exam(""))
        {
            Application.RunFrames(1);
            Assert.Equal(4, exam.scene.content.childCount);
            var cells = Enumerable.Range(1, 3).Select(i => exam.Question(i).GetComponent<Cell>()).ToArray();
            Assert.Equal(new[] { "1、1+1=?", "2、2+2=?", "3、3+3=?" }, cells.Select(c => c.question_text.text));
            Assert.Equal(new[] { "2", "3", "5" }, cells.Select(c => c.A_text.text));
            Assert.Equal("8", cells[2].D_text.text);
            Assert.Equal(new[] { "A", "B", "C" }, cells.Select(c => c.TrueAnswer));
            Assert.Equal(new[] { true, false, false }, cells.Select(c => c.gameObject.activeSelf));
            Assert.NotSame(cells[0].A_text, cells[1].A_text);
            Assert.Equal(3, GameController.Count);
            Assert.Equal("张三", StudentInfo.Name);
            Assert.Equal("2024001", StudentInfo.Num);
        }
    }
}
