using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Geometry;

namespace DradeRio
{
	/// <summary>
	/// Vertical hat stiffeners are placed at set Y stations from a centreline offset. Only one side
	/// is modelled; areas and masses are doubled to account for the mirrored side.
	/// </summary>
	class bhdVerticalStiffener
	{
		Plate plate;
		Brep plate_geometry;
		Laminate webLaminate;
		Laminate crownLaminate;
		double spacing;
		double height;
		double width;
		double flangeWidth;
		int numOfStiffeners;
		double CLOffset;

		Brep[] stiffenerGeometry;
		Brep[] stiffenerWebRightGeometry;
		Brep[] stiffenerWebLeftGeometry;
		Brep[] stiffenerCrownGeometry;
		Brep[] stiffenerFlangeRightGeometry;
		Brep[] stiffenerFlangeLeftGeometry;

		double tolerance = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;

		public bhdVerticalStiffener(Plate plate, Laminate webLaminate, Laminate crownLaminate, int numOfStiffeners, double CLOffset, double spacing, double height, double width, double flangeWidth)
		{
			//----------------------variables----------------------
			this.plate = plate;
			plate_geometry = plate.getBrep();
			this.webLaminate = webLaminate;
			this.crownLaminate = crownLaminate;
			this.numOfStiffeners = numOfStiffeners;
			this.CLOffset = CLOffset;
			this.spacing = spacing;
			this.height = height;
			this.width = width;
			this.flangeWidth = flangeWidth;

			stiffenerGeometry = new Brep[numOfStiffeners];
			stiffenerWebRightGeometry = new Brep[numOfStiffeners];
			stiffenerWebLeftGeometry = new Brep[numOfStiffeners];
			stiffenerCrownGeometry = new Brep[numOfStiffeners];
			stiffenerFlangeLeftGeometry = new Brep[numOfStiffeners];
			stiffenerFlangeRightGeometry = new Brep[numOfStiffeners];

			//create some temp curves that will be used to generate the final center curves located along the plate
			Curve[] crownline_temp1 = new Curve[numOfStiffeners];
			Curve[] crownline_temp2 = new Curve[numOfStiffeners];
			Point3d[] crownPoint_1 = new Point3d[numOfStiffeners];
			Point3d[] crownPoint_2 = new Point3d[numOfStiffeners];
			Line[] crownConnection_temp = new Line[numOfStiffeners];
			Line[] webright_crownline_temp2 = new Line[numOfStiffeners];
			Line[] webleft_crownline_temp2 = new Line[numOfStiffeners];

			//get the base line at the minimum corner of the plate
			BoundingBox plate_bbox = plate_geometry.GetBoundingBox(true);
			Point3d plate_minPoint = plate_bbox.Corner(true, false, false);
			// The base line runs from Z = 0 up to the plate's minimum Z, at the minimum X, with Y
			// taken as 0 rather than from the plate.
			Line plate_line = new Line(new Point3d(plate_minPoint.X, 0, 0), new Point3d(plate_minPoint.X, 0, plate_minPoint.Z));
			// The first stiffener's centre line sits CLOffset from Y = 0, and each later one adds
			// another spacing. Example: with CLOffset 0.3 and spacing 0.5, the centre lines are at
			// Y = 0.3, 0.8 and 1.3.
			plate_line.Transform(Transform.Translation(new Vector3d(0, CLOffset, 0))); //translate the start of WebRight curve to "CLOffset" away from the starting edge of the plate
																					   //get the projected curve on the plate

			Curve[] webrightline_temp = arrayCurve(new LineCurve(plate_line), new Vector3d(0, spacing, 0), numOfStiffeners);

			Curve[] projected_webrightline = new Curve[numOfStiffeners];

			//generating webright_temp curves which later will be used to create center curves
			for (int i = 0; i < numOfStiffeners; i++)
			{
				// project the curves to the surface
				projected_webrightline[i] = Curve.ProjectToBrep(webrightline_temp[i], plate_geometry, new Vector3d(1, 0, 0), tolerance)[0];

				//create the remaining center curves by offsetting some temp curves and projecting them into the plate
				crownline_temp1[i] = webrightline_temp[i].Offset(Plane.WorldYZ, width * 0.5, tolerance, CurveOffsetCornerStyle.None)[0];           // right crown curve
				crownline_temp2[i] = webrightline_temp[i].Offset(Plane.WorldYZ, width * -0.5, tolerance, CurveOffsetCornerStyle.None)[0];          // left crown curve

				crownline_temp1[i] = Curve.ProjectToBrep(crownline_temp1[i], plate_geometry, new Vector3d(1, 0, 0), tolerance)[0];
				crownline_temp2[i] = Curve.ProjectToBrep(crownline_temp2[i], plate_geometry, new Vector3d(1, 0, 0), tolerance)[0];

				Curve flangeline_temp1 = crownline_temp1[i].Offset(Plane.WorldYZ, flangeWidth, tolerance, CurveOffsetCornerStyle.None)[0];        // right bottom crown curve
				Curve flangeline_temp2 = crownline_temp2[i].Offset(Plane.WorldYZ, -flangeWidth, tolerance, CurveOffsetCornerStyle.None)[0];       // left bottom crown curve

				flangeline_temp1 = Curve.ProjectToBrep(flangeline_temp1, plate_geometry, new Vector3d(-1, 0, 0), tolerance)[0];
				flangeline_temp2 = Curve.ProjectToBrep(flangeline_temp2, plate_geometry, new Vector3d(-1, 0, 0), tolerance)[0];

				//generate the Brep parts
				crownPoint_1[i] = new Point3d(crownline_temp1[i].PointAtStart.X - height, crownline_temp1[i].PointAtStart.Y, crownline_temp1[i].PointAtStart.Z);
				crownPoint_2[i] = new Point3d(crownline_temp2[i].PointAtStart.X - height, crownline_temp2[i].PointAtStart.Y, crownline_temp2[i].PointAtStart.Z);
				crownConnection_temp[i] = new Line(crownPoint_1[i], crownPoint_2[i]);
				webright_crownline_temp2[i] = new Line(crownline_temp1[i].PointAtStart, crownPoint_1[i]);
				webleft_crownline_temp2[i] = new Line(crownline_temp2[i].PointAtStart, crownPoint_2[i]);
				stiffenerWebRightGeometry[i] = Brep.CreateFromSweep(crownline_temp1[i], webright_crownline_temp2[i].ToNurbsCurve(), false, tolerance)[0];
				stiffenerWebLeftGeometry[i] = Brep.CreateFromSweep(crownline_temp2[i], webleft_crownline_temp2[i].ToNurbsCurve(), false, tolerance)[0];

				// This relies on Edges[2] being the free top edge of each swept web, as in the
				// horizontal version.
				stiffenerCrownGeometry[i] = Brep.CreateFromLoft(new Curve[] { stiffenerWebRightGeometry[i].Edges[2], stiffenerWebLeftGeometry[i].Edges[2] }, Point3d.Unset, Point3d.Unset, LoftType.Normal, false)[0];
				stiffenerFlangeLeftGeometry[i] = Brep.CreateEdgeSurface(new Curve[] { flangeline_temp1, crownline_temp1[i] });
				stiffenerFlangeRightGeometry[i] = Brep.CreateEdgeSurface(new Curve[] { flangeline_temp2, crownline_temp2[i] });

				stiffenerGeometry[i] = Brep.JoinBreps(new Brep[] { stiffenerWebRightGeometry[i], stiffenerWebLeftGeometry[i], stiffenerCrownGeometry[i], stiffenerFlangeLeftGeometry[i], stiffenerFlangeRightGeometry[i] }, tolerance)[0];
			}
		}

		//// PROPERTIES AND MECHANICS CALCULATIONS
		/// function to return brep location
		public Brep[] getBrep()
		{
			return stiffenerGeometry;
		}
		//return brep mirrored to y<0
		public Brep[] getMirrorBrep()
		{
			Brep[] mirrorBrep = new Brep[stiffenerGeometry.Length];
			for (int i = 0; i < mirrorBrep.Length; i++)
			{
				mirrorBrep[i] = stiffenerGeometry[i].DuplicateBrep();
				// The mirror is taken through the XZ plane at the origin, which maps y to -y for
				// the other side of the hull.
				mirrorBrep[i].Transform(Transform.Mirror(new Plane(new Point3d(0, 0, 0), Vector3d.YAxis)));
			}
			return mirrorBrep;
		}
		//return brep as solid
		public Brep[] getSolidBrep()
		{
			// Each joined piece is thickened to a solid with a fixed offset of 0.02 in model
			// units, so stiffeners that do not touch each other are all kept.
			return Brep.JoinBreps(getBrep(), tolerance).SelectMany(b => Brep.CreateOffsetBrep(b, 0.02, true, true, tolerance, out _, out _)).ToArray();
		}
		/// function to calculate the area of the webs collectively
		private double getWebArea()
		{
			double area_right = 0.0;
			double area_left = 0.0;
			for (int i = 0; i < numOfStiffeners; i++)
			{
				area_right = area_right + stiffenerWebRightGeometry[i].GetArea();
			}

			for (int i = 0; i < numOfStiffeners; i++)
			{
				area_left = area_left + stiffenerWebLeftGeometry[i].GetArea();
			}


			return area_right + area_left;
		}

		/// function to calculate the area of the crowns collectively
		private double getCrownArea()
		{
			double area = 0.0;
			for (int i = 0; i < numOfStiffeners; i++)
			{
				area = area + stiffenerCrownGeometry[i].GetArea();
			}
			return area;
		}

		/// function to calculate the area of the flanges collectively
		private double getFlangesArea()
		{
			double area_right = 0.0;
			double area_left = 0.0;
			for (int i = 0; i < numOfStiffeners; i++)
			{
				area_right = area_right + stiffenerFlangeLeftGeometry[i].GetArea();
				area_left = area_left + stiffenerFlangeRightGeometry[i].GetArea();
			}
			return area_right + area_left;  // returning the total area of all stiffener flanges
		}

		/// function to calculate the area of all potions of stiffener
		public double getArea()
		{
			double area_web = getWebArea();
			double area_crown = getCrownArea();
			double area_flanges = getFlangesArea();
			// The factor of 2 counts the mirrored stiffeners on the other side, which are not
			// stored.
			return (area_web + area_crown + area_flanges) * 2;
		}

		/// function to calculate the center of gravity for the crown
		private Point3d getCrownCG()
		{
			Point3d crownCG = AreaMassProperties.Compute(stiffenerCrownGeometry).Centroid;

			return crownCG;
		}

		/// function to calculate the center of gravity for the webs
		private Point3d getWebCG()
		{
			Point3d webCGRight = AreaMassProperties.Compute(stiffenerWebRightGeometry).Centroid;
			Point3d webCGLeft = AreaMassProperties.Compute(stiffenerWebLeftGeometry).Centroid;

			double areaRight = AreaMassProperties.Compute(stiffenerWebRightGeometry).Area;
			double areaLeft = AreaMassProperties.Compute(stiffenerWebLeftGeometry).Area;

			double weightedSumX = (webCGRight.X * areaRight) + (webCGLeft.X * areaLeft);
			double weightedSumZ = (webCGRight.Z * areaRight) + (webCGLeft.Z * areaLeft);

			double totalArea = areaRight + areaLeft;

			// Y is set to 0 because the mirrored pair balances about the centreline, so only X and
			// Z are weighted.
			Point3d webCG = new Point3d(weightedSumX / totalArea, 0, weightedSumZ / totalArea);

			return webCG;
		}

		/// function to calculate the center of gravity for the flanges
		private Point3d getFlangesCG()
		{
			Point3d flangesCGRight = AreaMassProperties.Compute(stiffenerFlangeRightGeometry).Centroid;
			Point3d flangesCGLeft = AreaMassProperties.Compute(stiffenerFlangeLeftGeometry).Centroid;

			double areaRight = AreaMassProperties.Compute(stiffenerFlangeRightGeometry).Area;
			double areaLeft = AreaMassProperties.Compute(stiffenerFlangeLeftGeometry).Area;

			double weightedSumX = (flangesCGRight.X * areaRight) + (flangesCGLeft.X * areaLeft);
			double weightedSumZ = (flangesCGRight.Z * areaRight) + (flangesCGLeft.Z * areaLeft);

			double totalArea = areaRight + areaLeft;

			Point3d flangesCG = new Point3d(weightedSumX / totalArea, 0, weightedSumZ / totalArea);

			return flangesCG;
		}

		/// function to calculate the mass of the webs collectively
		private double getWebMass()
		{
			// The factor of 2 covers the mirrored side, and it matches the doubling in getArea.
			return 2 * getWebArea() * webLaminate.getMassPerArea();
		}

		/// function to calculate the mass of the crowns collectively
		private double getCrownMass()
		{
			return 2 * getCrownArea() * crownLaminate.getMassPerArea();
		}

		/// function to calculate the mass of the flanges collectively
		private double getFlangesMass()
		{
			// The flanges are weighed with the web laminate, as in the horizontal version.
			return 2 * getFlangesArea() * webLaminate.getMassPerArea();
		}

		/// function to calculate the mass of everything collectively
		public double getMass()
		{
			return getWebMass() + getCrownMass() + getFlangesMass();
		}

		/// function to calculate the center of gravity of the entire stiffener
		public Point3d getCG()
		{
			double mass = getMass();

			double[] comp = new double[3];
			double[] webCG = new double[3] { getWebMass() * getWebCG().X, getWebMass() * getWebCG().Y, getWebMass() * getWebCG().Z };
			double[] crownCG = new double[3] { getCrownMass() * getCrownCG().X, getCrownMass() * getCrownCG().Y, getCrownMass() * getCrownCG().Z };
			double[] flangesCG = new double[3] { getFlangesMass() * getFlangesCG().X, getFlangesMass() * getFlangesCG().Y, getFlangesMass() * getFlangesCG().Z };
			for (int i = 0; i < 3; i++)
			{
				comp[i] = webCG[i] + crownCG[i] + flangesCG[i];
				// Each mass factor is doubled to include the mirrored side, and so is the total
				// mass, so the doubling cancels out and the CG equals that of the modelled side in
				// X and Z.
				comp[i] = comp[i] / mass;
			}

			return new Point3d(comp[0], 0, comp[2]);
		}

		/// function to calculate the moments of the network
		public double[] getMoments()
		{
			double[] moments = new double[3];
			double mass = getMass();
			// Both the mass and the CG are recomputed here, and each recomputation re-evaluates
			// every area.
			moments[0] = getCG().X * mass;
			moments[2] = getCG().Z * mass;

			return moments;
		}

		// function to return weight parameters including mass and moments
		public Weight getWeightParameters()
		{
			return new Weight(getMass(), getMoments());
		}


		//// HELPER FUNCTIONS
		//// HELPER FUNCTION TO GENERATE ARRAY CURVES
		Curve[] arrayCurve(Curve G, Vector3d D, int N)
		{
			List<Curve> output = new List<Curve>(N);

			if (G != null && D.IsValid && N >= 0)
			{
				for (int i = 0; i < N; i++)
				{
					Transform translation = Transform.Translation(D * i);
					GeometryBase duplicate = G.Duplicate();
					duplicate.Transform(translation);
					output.Add(duplicate as Curve);
				}
			}

			return output.ToArray();
		}
	}
}
