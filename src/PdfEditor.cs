using System;
using System.Collections.Generic;
using System.Linq;

using System.Drawing;
using System.Windows;
using Telerik.Documents.Fixed.Model.Editing;
using Telerik.Documents.Fixed.Model.Editing.Flow;
using Telerik.Documents.Fixed.Model;
using Telerik.Documents.Fixed.Model.ColorSpaces;
using Telerik.Documents.Fixed.Model.Data;

namespace Telerik.WinControls.Export
{
    /// <summary>
    /// Editor access for exporting controls on PDF
    /// </summary>
    public class PdfEditor : FixedContentEditor, IPdfEditor
    {
        /// <summary>
        /// Gradients kept for reuse on this editor. An equal gradient is reused instead of adding
        /// a new one.
        /// </summary>
        private HashSet<LinearGradient> gradients = new HashSet<LinearGradient>();

        /// <summary>
        /// Builds an editor on the given page, passing false to the base constructor.
        /// </summary>
        public PdfEditor(RadFixedPage page)
            : base(page, false)
        {

        }
       
        /// <summary>
        /// Gets FixedContentEditor object 
        /// </summary>
        public FixedContentEditor FixedContentEditor
        {
            get
            {
                // The editor is itself the FixedContentEditor, so callers get this same instance.
                return this;
            }
        }

        /// <summary>
        /// Gets current horizontal offset of the editor
        /// </summary>
        public double OffsetX
        {
            get
            {
                return this.Position.Matrix.OffsetX;
            }
        }

        /// <summary>
        /// Gets current vertical offset of the editor
        /// </summary>
        public double OffsetY
        {
            get
            {
                return this.Position.Matrix.OffsetY;
            }
        }

        /// <summary>
        /// Draws a line on the pdf.
        /// </summary>
        void IPdfEditor.DrawLine(System.Drawing.PointF startPoint, System.Drawing.PointF endPoint)
        {
            this.DrawLine(this.ConvertWinFormsPointToWpfPoint(startPoint), this.ConvertWinFormsPointToWpfPoint(endPoint));
        }

        /// <summary>
        /// Sets the border color of the objects that are drawing.
        /// </summary>
        public void SetStrokeColor(System.Drawing.Color color)
        {
            this.GraphicProperties.StrokeColor = ExportUtils.ColorToRgbColor(color);
        }

        /// <summary>
        /// Sets the fill color of the objects that are drawing.
        /// </summary>
        public void SetFillColor(System.Drawing.Color color)
        {
            this.GraphicProperties.FillColor = ExportUtils.ColorToRgbColor(color);
        }

        /// <summary>
        /// Draws a rectangle shape on a pdf.
        /// </summary>
        void IPdfEditor.DrawRectangle(System.Drawing.PointF topLeft, System.Drawing.PointF bottomRight)
        {
            Rect rect =
            new Rect(this.ConvertWinFormsPointToWpfPoint(topLeft), this.ConvertWinFormsPointToWpfPoint(bottomRight));

            this.DrawRectangle(rect);
        }

        /// <summary>
        /// Set linear gradient for the fill color of tje objects that are drawing.
        /// </summary>
        public void SetLinearGradient(int numberOfColors, System.Drawing.PointF startPoint, System.Drawing.PointF endPoint, 
           System.Drawing.Color color, System.Drawing.Color color2, System.Drawing.Color color3, System.Drawing.Color color4)
        {
            LinearGradient newGradient = new LinearGradient(this.ConvertWinFormsPointToWpfPoint(startPoint), this.ConvertWinFormsPointToWpfPoint(endPoint));
            newGradient.GradientStops.Add(new GradientStop(ExportUtils.ColorToRgbColor(color), 0));
            // Two colours put stops at 0 and 1, and three colours at 0, 0.5 and 1. Any other
            // count, 1 included, falls to the four-stop branch, so color3 and color4 are always
            // used there.
            if (numberOfColors == 2)
            {
                newGradient.GradientStops.Add(new GradientStop(ExportUtils.ColorToRgbColor(color2), 1));
            }
            else if (numberOfColors == 3)
            {
                newGradient.GradientStops.Add(new GradientStop(ExportUtils.ColorToRgbColor(color2), 0.5));
                newGradient.GradientStops.Add(new GradientStop(ExportUtils.ColorToRgbColor(color3), 1));
            }
            else
            {
                newGradient.GradientStops.Add(new GradientStop(ExportUtils.ColorToRgbColor(color2), 0.33));
                newGradient.GradientStops.Add(new GradientStop(ExportUtils.ColorToRgbColor(color3), 0.67));
                newGradient.GradientStops.Add(new GradientStop(ExportUtils.ColorToRgbColor(color4), 1));
            }

            foreach (var gradient in gradients)
            {
                bool isSame = false;
                // Gradients count as the same when they share start and end points and every
                // stop colour and offset.
                if (gradient.StartPoint == newGradient.StartPoint)
                {
                    if (gradient.EndPoint == newGradient.EndPoint
                        && gradient.GradientStops.Count == newGradient.GradientStops.Count)
                    {
                        isSame = true;
                        for (int i = 0; i < gradient.GradientStops.Count; i++)
                        {
                            if (!gradient.GradientStops[i].Color.Equals(newGradient.GradientStops[i].Color) ||
                                gradient.GradientStops[i].Offset != newGradient.GradientStops[i].Offset)
                            {
                                isSame = false;
                            }
                        }
                    }
                }

                if (isSame)
                {
                    this.GraphicProperties.FillColor = gradient;
                    return;
                }
            }

            this.gradients.Add(newGradient);

            this.GraphicProperties.FillColor = newGradient;
        }

        /// <summary>
        /// Declares clipping with width and hight relative from x and y position.
        /// </summary>
        void IPdfEditor.PushClipping(double x, double y, double width, double height)
        {
            Rect clip = new Rect(x, y, width, height);

            this.PushClipping(clip);
        }

        /// <summary>
        /// Pops the clipping path before the last PushClipping method
        /// </summary>
        void IPdfEditor.PopClipping()
        {
            this.PopClipping();
        }

        /// <summary>
        /// Create MatrixPosition Object
        /// </summary>
        public void CreateMatrixPosition()
        {
            this.Position = new MatrixPosition();
        }

        /// <summary>
        /// Create MatrixPosition Object applied on (x,y)
        /// </summary>
        public void CreateMatrixPosition(double x, double y)
        {
            // The position resets to identity before translating, so x and y are absolute page
            // offsets and nothing from the earlier position carries over.
            this.CreateMatrixPosition();
            this.TranslatePosition(x, y);
        }

        /// <summary>
        /// Move the MatrixPosition object of the draw to (x,y)
        /// </summary>
        public void TranslatePosition(double x, double y)
        {
            // Translating adds to the current matrix, so repeated calls accumulate.
            this.Position.Translate(x, y);
        }

        /// <summary>
        /// Saves graphic properties
        /// </summary>
        void IPdfEditor.SaveProperties()
        {
            this.SaveProperties();
        }

        /// <summary>
        /// Saves position
        /// </summary>
        void IPdfEditor.SavePosition()
        {
            this.SavePosition();
        }

        /// <summary>
        /// Restores graphic properties
        /// </summary>        
        void IPdfEditor.RestoreProperties()
        {
            this.RestoreProperties();
        }

        /// <summary>
        /// Restore position
        /// </summary> 
        void IPdfEditor.RestorePosition()
        {
            this.RestorePosition();
        }

        /// <summary>
        /// Sets font size of written texts
        /// </summary>
        /// <param name="value">The font size.</param>
        public void SetTextFontSize(double value)
        {
            this.TextProperties.FontSize = value;
        }
      
        /// <summary>
        /// Sets text family and font style of the written texts
        /// </summary>
        /// <param name="fontName">Written name of the font</param>
        /// <param name="fontStyle">Style of the font</param>
        public bool TrySetFont(string fontName, System.Drawing.FontStyle fontStyle)
        {
            System.Windows.FontStyle pdfFontStyle = System.Windows.FontStyles.Normal;
            System.Windows.FontWeight pdfFontWeight = System.Windows.FontWeights.Normal;

            // Only an exact single-flag match applies. Combinations such as Bold|Italic fall
            // through and stay Normal.
            if (fontStyle == System.Drawing.FontStyle.Italic)
            {
                pdfFontStyle = System.Windows.FontStyles.Italic;
            }
            else if (fontStyle == System.Drawing.FontStyle.Bold)
            {
                pdfFontWeight = System.Windows.FontWeights.Bold;
            }
            else if (fontStyle == System.Drawing.FontStyle.Underline)
            {
                this.TextProperties.UnderlinePattern = UnderlinePattern.Single;
                // The underline takes the current fill colour, so SetFillColor should be called
                // before this method.
                this.TextProperties.UnderlineColor = this.GraphicProperties.FillColor;
            }

            // Returns false when the font can't be set; the underline settings above stay applied
            // in that case.
            return this.TextProperties.TrySetFont(new System.Windows.Media.FontFamily(fontName), pdfFontStyle, pdfFontWeight);
        }

        /// <summary>
        /// Converts Wpf point from WinForms point
        /// </summary>
        private System.Windows.Point ConvertWinFormsPointToWpfPoint(PointF point)
        {
            // Float coordinates widen to double with no scaling, so units stay the same.
            return new System.Windows.Point(point.X, point.Y);
        }
    }
}
