using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Geometry;

namespace DradeRio
{
	class bhdHorizontalStiffener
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

		Brep[] stiffenerGeometry;
		Brep[] stiffenerWebRightGeometry;
		Brep[] stiffenerWebLeftGeometry;
		Brep[] stiffenerCrownGeometry;
		Brep[] stiffenerFlangeRightGeometry;
		Brep[] stiffenerFlangeLeftGeometry;

		double tolerance = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;

		public bhdHorizontalStiffener(Plate plate, Laminate webLaminate, Laminate crownLaminate, double spacing, double height, double width, double flangeWidth)
		{
			//----------------------variables----------------------
			this.plate = plate;
			plate_geometry = plate.getBrep();
			this.webLaminate = webLaminate;
			this.crownLaminate = crownLaminate;
			this.spacing = spacing;
			this.height = height;
			this.width = width;
			this.flangeWidth = flangeWidth;

			//get the number of stiffeners with a spacing equal to input "spacing"
			BoundingBox plate_bbox = plate_geometry.GetBoundingBox(true);
			// Both corners are taken at the minimum X and minimum Z, so the base line runs across
			// the plate's full Y span at its lowest level.
			Point3d plate_minPoint = plate_bbox.Corner(true, false, true);
			Point3d plate_maxPoint = plate_bbox.Corner(true, true, true);
			Point3d plate_upperMaxPoint = plate_bbox.Corner(true, true, false);
			Line plate_line = new Line(plate_minPoint, plate_maxPoint);
			// The base line is raised one spacing before arraying, so the first stiffener lies one
			// spacing above the bottom of the plate rather than on its edge.
			plate_line.Transform(Transform.Translation(new Vector3d(0, 0, spacing)));
			// Integer count of whole spacings between the lowest and highest plate Z, minus one,
			// so no stiffener sits on the bottom edge. Example: a 3.0 plate height with 0.5
			// spacing gives (3.0 + 0.5) / 0.5 - 2 = 5. A spacing larger than the plate height
			// gives zero or a negative count, and a negative count makes the array allocations
			// below throw.
			numOfStiffeners = (int)((plate_upperMaxPoint.Z - plate_minPoint.Z + spacing) / spacing - 2);

			// declare geometry arrays
			stiffenerGeometry = new Brep[numOfStiffeners];
			stiffenerWebRightGeometry = new Brep[numOfStiffeners];
			stiffenerWebLeftGeometry = new Brep[numOfStiffeners];
			stiffenerCrownGeometry = new Brep[numOfStiffeners];
			stiffenerFlangeLeftGeometry = new Brep[numOfStiffeners];
			stiffenerFlangeRightGeometry = new Brep[numOfStiffeners];

			//other variables
			Curve[] crownline_temp1 = new Curve[numOfStiffeners];
			Curve[] crownline_temp2 = new Curve[numOfStiffeners];
			Point3d[] crownPoint_1 = new Point3d[numOfStiffeners];
			Point3d[] crownPoint_2 = new Point3d[numOfStiffeners];
			Line[] crownConnection_temp = new Line[numOfStiffeners];
			Line[] webright_crownline_temp2 = new Line[numOfStiffeners];
			Line[] webleft_crownline_temp2 = new Line[numOfStiffeners];

			//generating webright_temp curves which later will be used to create center curves
			Curve[] webrightline_temp = arrayCurve(new LineCurve(plate_line), new Vector3d(0, 0, spacing), numOfStiffeners);

			Curve[] projected_webrightline = new Curve[numOfStiffeners];

			for (int i = 0; i < numOfStiffeners; i++)
			{
				// project the curves to the surface
				projected_webrightline[i] = Curve.ProjectToBrep(webrightline_temp[i], plate_geometry, new Vector3d(1, 0, 0), tolerance)[0];

				//create the remaining center curves by offsetting some temp curves and projecting them into the plate
				crownline_temp1[i] = webrightline_temp[i].Offset(Plane.WorldYZ, width * 0.5, tolerance, CurveOffsetCornerStyle.None)[0];           // right crown curve
				crownline_temp2[i] = webrightline_temp[i].Offset(Plane.WorldYZ, width * -0.5, tolerance, CurveOffsetCornerStyle.None)[0];          // left crown curve

				// Crown curves are offset in the YZ plane before projection, so they are spaced
				// half the crown width to either side of the centre line as seen along X.
				crownline_temp1[i] = Curve.ProjectToBrep(crownline_temp1[i], plate_geometry, new Vector3d(1, 0, 0), tolerance)[0];
				crownline_temp2[i] = Curve.ProjectToBrep(crownline_temp2[i], plate_geometry, new Vector3d(1, 0, 0), tolerance)[0];

				Curve flangeline_temp1 = crownline_temp1[i].Offset(Plane.WorldYZ, flangeWidth, tolerance, CurveOffsetCornerStyle.None)[0];        // right bottom crown curve
				Curve flangeline_temp2 = crownline_temp2[i].Offset(Plane.WorldYZ, -flangeWidth, tolerance, CurveOffsetCornerStyle.None)[0];       // left bottom crown curve

				// Flange curves are projected along -X, the opposite of the crown curves, so they
				// land on the plate face seen from the other side.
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

				// Edges[2] of each swept web is assumed to be its free edge, the one opposite the
				// plate. Lofting between the two free edges closes the crown, so this depends on
				// the edge ordering that CreateFromSweep produces.
				stiffenerCrownGeometry[i] = Brep.CreateFromLoft(new Curve[] { stiffenerWebRightGeometry[i].Edges[2], stiffenerWebLeftGeometry[i].Edges[2] }, Point3d.Unset, Point3d.Unset, LoftType.Normal, false)[0];
				// The left flange array is filled from the right-side curves, and the right array
				// from the left-side curves. The area sums below add both arrays, so this pairing
				// does not change any total.
				stiffenerFlangeLeftGeometry[i] = Brep.CreateEdgeSurface(new Curve[] { flangeline_temp1, crownline_temp1[i] });
				stiffenerFlangeRightGeometry[i] = Brep.CreateEdgeSurface(new Curve[] { flangeline_temp2, crownline_temp2[i] });

				// Only the first joined piece is kept. If the five surfaces do not meet within
				// tolerance, the remaining pieces are dropped from the returned geometry.
				stiffenerGeometry[i] = Brep.JoinBreps(new Brep[] { stiffenerWebRightGeometry[i], stiffenerWebLeftGeometry[i], stiffenerCrownGeometry[i], stiffenerFlangeLeftGeometry[i], stiffenerFlangeRightGeometry[i] }, tolerance)[0];
			}
		}

		////HELPER FUNCTION TO GENERATE ARRAY CURVES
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

		//// PROPERTIES AND MECHANICS CALCULATIONS
		/// function to return brep location
		public Brep[] getBrep()
		{
			return stiffenerGeometry;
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
			return area;                                             // returning the total area of all stiffener crowns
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

		/// function to calculate the area of both the webs, flanges, and crowns collectively
		public double getArea()
		{
			double area_web = getWebArea();
			double area_crown = getCrownArea();
			double area_flanges = getFlangesArea();
			return area_web + area_crown + area_flanges;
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

			double weightedSumX = webCGRight.X * (areaRight) + webCGLeft.X * (areaLeft);
			double weightedSumZ = webCGRight.Z * (areaRight) + webCGLeft.Z * (areaLeft);

			double totalArea = areaRight + areaLeft;

			// Y is fixed at 0, treating the assembly as sitting on the centreline, so only the X
			// and Z centroids are weighted by area.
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

			double weightedSumX = flangesCGRight.X * (areaRight) + flangesCGLeft.X * (areaLeft);
			double weightedSumZ = flangesCGRight.Z * (areaRight) + flangesCGLeft.Z * (areaLeft);

			double totalArea = areaRight + areaLeft;

			Point3d flangesCG = new Point3d(weightedSumX / totalArea, 0, weightedSumZ / totalArea);

			return flangesCG;
		}

		/// function to calculate the mass of the webs collectively
		private double getWebMass()
		{
			return getWebArea() * webLaminate.getMassPerArea();
		}

		/// function to calculate the mass of the crowns collectively
		private double getCrownMass()
		{
			return getCrownArea() * crownLaminate.getMassPerArea();
		}

		/// function to calculate the mass of the flanges collectively
		private double getFlangesMass()
		{
			// The flanges use the web laminate's mass per area, not the crown laminate's.
			return getFlangesArea() * webLaminate.getMassPerArea();
		}

		/// function to calculate the mass of everything collectively
		public double getMass()
		{
			return getWebMass() + getCrownMass() + getFlangesMass();
		}

		/// function to calculate the center of gravity of the entire stiffener
		public Point3d getCG()
		{
			// The mass of each part is recomputed on every call, and so are its areas and
			// centroids, so this method repeats the full geometry evaluation several times.
			double mass = getMass();
			double[] comp = new double[3];
			double[] webCG = new double[3] { getWebMass() * getWebCG().X, getWebMass() * getWebCG().Y, getWebMass() * getWebCG().Z };
			double[] crownCG = new double[3] { getCrownMass() * getCrownCG().X, getCrownMass() * getCrownCG().Y, getCrownMass() * getCrownCG().Z };
			double[] flangesCG = new double[3] { getFlangesMass() * getFlangesCG().X, getFlangesMass() * getFlangesCG().Y, getFlangesMass() * getFlangesCG().Z };
			for (int i = 0; i < 3; i++)
			{
				comp[i] = webCG[i] + crownCG[i] + flangesCG[i];
				comp[i] = comp[i] / mass;
			}

			// The Y component is dropped and returned as 0, matching the centroids above.
			return new Point3d(comp[0], 0, comp[2]);
		}

		/// function to calculate the moments of the network
		public double[] getMoments()
		{
			// Only the X and Z moments are filled, as mass times CG. Index 1 stays 0.
			double[] moments = new double[3];
			double mass = getMass();
			moments[0] = getCG().X * mass;
			moments[2] = getCG().Z * mass;

			return moments;
		}

		// function to return weight parameters including mass and moments
		public Weight getWeightParameters()
		{
			return new Weight(getMass(), getMoments());
		}
	}
}
