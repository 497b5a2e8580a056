/*
 * Draws two stroked circles over the progress ring that the base renderer paints. One is an outer
 * border just inside the view's edge, and the other is an inner border just inside the ring's
 * inner edge. Both use the element's BorderColor and BorderThickness. Thickness values from the
 * element are in density-independent units and are multiplied by the display density to get pixels
 * before any radius is adjusted.
 */
using System;
using Android.Content;
using Android.Graphics;
using ProgressRingControl.Forms.Plugin;
using ProgressRingControl.Forms.Plugin.Android;
using ValviRa.Android.Helpers;
using ValviRa.Android.Renderers;
using ValviRa.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ExtendedProgressRing), typeof(CircularProgressRenderer))]
namespace ValviRa.Android.Renderers
{
	public class CircularProgressRenderer : ProgressRingRenderer
	{
		protected override void OnDraw(Canvas canvas)
		{
			base.OnDraw(canvas);

			// Any exception thrown while drawing the borders is caught and dropped, so the ring
			// that base.OnDraw already drew still shows.
			try
			{
				// Draw nice Circle around View
				var cx = this.Width / 2f;
				var cy = this.Height / 2f;

				// The radius fits the shorter side, so the circle stays inside the view; a 200x100
				// px view gives a radius of 50.
				var radius = Math.Min(this.Width, this.Height) / 2f;

				// Set radius according to border line
				var ourBorderThickness = ((ExtendedProgressRing)Element).BorderThickness;
				var resources = Context.Resources;
				var metrics = resources.DisplayMetrics;
				var density = metrics.Density;
				var borderThicknessInPx = ourBorderThickness * density;
				// The stroke is centred on the path, so moving the radius in by the full border
				// width keeps the stroke inside the view. For example, BorderThickness 2 at
				// density 2.5 is 5 px, and radius 50 becomes 45.
				radius = radius - (float)borderThicknessInPx;

				var circle = new Path();
				circle.AddCircle(cx, cy, radius, Path.Direction.Ccw);

				// Outer border
				if (borderThicknessInPx > 0)
				{
					var borderPaint = new Paint
					{
						AntiAlias = true,
						StrokeWidth = (float)borderThicknessInPx
					};
					borderPaint.SetStyle(Paint.Style.Stroke);
					borderPaint.Color = ((ExtendedProgressRing)Element).BorderColor.ToAndroid();

					canvas.DrawPath(circle, borderPaint);
					// Paint and Path wrap native objects, and they are released right after use
					// because OnDraw runs on every redraw.
					borderPaint.Dispose();
				}
				circle.Dispose();

				// Inner border
				float thickness = (float)((ExtendedProgressRing)Element).RingThickness;
				// The radius moves inward by the ring thickness in pixels. With RingThickness 10,
				// density 2.5 and radius 45, the result is 45 - 25 + 0.2 = 20.2.
				radius = radius - (thickness * density) + 0.2f;
				circle = new Path();
				circle.AddCircle(cx, cy, radius, Path.Direction.Ccw);

				if (borderThicknessInPx > 0)
				{
					var borderPaint = new Paint
					{
						AntiAlias = true,
						StrokeWidth = (float)borderThicknessInPx
					};
					borderPaint.SetStyle(Paint.Style.Stroke);
					borderPaint.Color = ((ExtendedProgressRing)Element).BorderColor.ToAndroid();

					canvas.DrawPath(circle, borderPaint);
					borderPaint.Dispose();
				}
				circle.Dispose();
			}
			catch (Exception)
			{
			}
		}

	}
}
