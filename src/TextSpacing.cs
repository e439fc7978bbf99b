/*
 * Widens letter spacing on a UI Text as a mesh effect. The text is split at newlines, and each
 * line is given a run of six stream vertices per character. Every character after the first in a
 * line moves right by the spacing times its position within that line. Line only stores those
 * vertex ranges.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Line
{
    private int _startVertexIndex;
    private int _endVertexIndex;
    private int _vertexCount;

    /// <summary>
    /// Each character takes six stream vertices; for example, start 0 and length 4 give end 23 and
    /// a count of 24.
    /// </summary>
    public Line(int startVertexIndex, int length)
    {
        _startVertexIndex = startVertexIndex;
        _endVertexIndex = length * 6 - 1 + startVertexIndex;
        _vertexCount = length * 6;
    }

    public int StartVertexIndex
    {
        get { return _startVertexIndex; }
    }

    public int EndVertexIndex
    {
        get { return _endVertexIndex; }
    }

    public int VertexCount
    {
        get { return _vertexCount; }
    }
}

[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
    public float _textSpacing = 1f;

    public override void ModifyMesh(VertexHelper vh)
    {
        // Don't do any processing if we're not active at the moment..
        if (!IsActive() || vh.currentVertCount == 0)
            return;

        Text text = GetComponent<Text>();
        if (text == null)
        {
            Debug.LogError("Missing Text component");
            return;
        }

        List<UIVertex> verts = new List<UIVertex>();
        vh.GetUIVertexStream(verts);

        //分割文本为一行的数组
        string[] lines = text.text.Split('\n');

        //为每一行计算顶点索引区间  添加索引区间 tính toán các chỉ số đỉnh khoảng thời gian
        Line[] Lines = new Line[lines.Length];
        for (int i = 0; i < Lines.Length; i++)
        {
            if (i == 0)
            {
                // The first line and the middle lines count one extra character for their newline,
                // so the next line's range begins after it; the last line has no newline.
                Lines[i] = new Line(0, lines[i].Length + 1);

            }
            else if (i > 0 && i < Lines.Length - 1)
            {
                //中间的
                Lines[i] = new Line(Lines[i - 1].EndVertexIndex + 1, lines[i].Length + 1);
            }
            else
            {
                Lines[i] = new Line(Lines[i - 1].EndVertexIndex + 1, lines[i].Length);
            }
        }

        UIVertex v;

        for (int i = 0; i < Lines.Length; ++i)
        {
            //Không đầu tiên của mỗi dòng xử lý khác nhau
            for (int j = Lines[i].StartVertexIndex + 6; j <= Lines[i].EndVertexIndex; j++)
            {
                // Indices outside the vertex stream are skipped, for example when fewer glyph
                // vertices were generated than characters were counted.
                if (j >= verts.Count || j < 0)
                    continue;

                v = verts[j];
                // Integer division by 6 gives the character's position within its line, so a
                // vertex 12 to 17 past the line start moves 2 × spacing; starting at +6 leaves the
                // first character in place.
                v.position += new Vector3(_textSpacing * ((j - Lines[i].StartVertexIndex) / 6), 0, 0);
                verts[j] = v;

                // The stream holds six vertices per quad while the helper stores four. Stream
                // positions 0 to 2 map to quad vertices 0 to 2, position 4 maps to vertex 3, and
                // positions 3 and 5 repeat corners already written. For example, j = 10 updates
                // helper vertex 1*4 + 3 = 7.
                if (j % 6 <= 2)
                {
                    vh.SetUIVertex(v, j / 6 * 4 + j % 6);
                }
                if (j % 6 == 4)
                {
                    vh.SetUIVertex(v, j / 6 * 4 + j % 6 - 1);
                }
            }
        }
    }


}
