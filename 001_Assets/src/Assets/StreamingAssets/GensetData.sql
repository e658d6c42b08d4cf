-- QuickSize genset database (GensetData.db): schema and seed rows. The program creates the file from this script when it is missing.
-- Units: kW, kVA, per unit (sub_trans_react), inches, ft (base_alt), °F (base_temp), °C (exhaust), kPa, m³/min (exhaust flow), m³/h (fuel), inH2O (inlet fuel pressure), sq in (duct areas), lb.

-- revision
CREATE TABLE revision (major INTEGER NOT NULL, minor INTEGER NOT NULL);
INSERT INTO revision (major, minor) VALUES (1, 0);

-- frequency, voltage and fuel_type: the same ids as in UserData.sql
CREATE TABLE frequency (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO frequency (id, name) VALUES (1, '60 Hz');
INSERT INTO frequency (id, name) VALUES (2, '50 Hz');
CREATE TABLE voltage (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO voltage (id, name) VALUES (1, '120/208');
INSERT INTO voltage (id, name) VALUES (2, '277/480');
INSERT INTO voltage (id, name) VALUES (3, '347/600');
INSERT INTO voltage (id, name) VALUES (4, '220/380');
INSERT INTO voltage (id, name) VALUES (5, '230/400');
INSERT INTO voltage (id, name) VALUES (6, '120/240');
CREATE TABLE fuel_type (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO fuel_type (id, name) VALUES (1, 'DIESEL');
INSERT INTO fuel_type (id, name) VALUES (2, 'LP_VAPOR');
INSERT INTO fuel_type (id, name) VALUES (3, 'LP_LIQUID');
INSERT INTO fuel_type (id, name) VALUES (4, 'NATURAL_GAS');
INSERT INTO fuel_type (id, name) VALUES (5, 'WELL_HEAD_GAS');
INSERT INTO fuel_type (id, name) VALUES (6, 'DUAL_FUEL');

-- model: the genset models, model.name = generator.model
CREATE TABLE model (id INTEGER PRIMARY KEY, name TEXT NOT NULL UNIQUE);
INSERT INTO model (id, name) VALUES (1, 'BD20');
INSERT INTO model (id, name) VALUES (2, 'BD60');
INSERT INTO model (id, name) VALUES (3, 'BD150');
INSERT INTO model (id, name) VALUES (4, 'BD300');
INSERT INTO model (id, name) VALUES (5, 'BD500');
INSERT INTO model (id, name) VALUES (6, 'BG60');
INSERT INTO model (id, name) VALUES (7, 'BG150');

-- generator: one row per model, fuel, voltage, frequency, phase and alternator
CREATE TABLE generator (id INTEGER PRIMARY KEY AUTOINCREMENT, model TEXT NOT NULL, emission_level TEXT, alternator TEXT, alternator_lead TEXT, excitation_system TEXT, engine_model TEXT, brivetia_site_id TEXT, active INTEGER NOT NULL DEFAULT 1, stationary_emergency INTEGER, stationary_emergency_t4 INTEGER, stationary_non_emergency INTEGER, nonroad INTEGER, ul_2200 INTEGER, seismic INTEGER, csa INTEGER, id_voltage INTEGER, id_fuel_type INTEGER, id_frequency INTEGER, phase INTEGER, num_cylinders INTEGER, rpm INTEGER, base_alt INTEGER, base_temp INTEGER, alt_derate_base INTEGER, temp_derate_base INTEGER, exhaust_temp_c INTEGER, model_kw REAL, base_kva REAL, sub_trans_react REAL, cstandby_150 REAL, cstandby_130 REAL, cprime_125 REAL, cprime_105 REAL, ccontinuous_125 REAL, ccontinuous_105 REAL, ccontinuous_80 REAL, starting_kva REAL, engine_disp REAL, starting_power REAL, engine_bhp REAL, alt_derate_slope REAL, temp_derate_slope REAL, base_freq_dip_kw REAL, base_freq_dip REAL, alt_x1 REAL, alt_x2 REAL, alt_x3 REAL, alt_x4 REAL, freq_x1 REAL, freq_x2 REAL, freq_x3 REAL, freq_x4 REAL, regen_kw REAL, alt_t REAL, alt_t_x1 REAL, alt_t_x2 REAL, alt_t_x3 REAL, alt_t_x4 REAL, freq_t REAL, freq_t_x1 REAL, freq_t_x2 REAL, freq_t_x3 REAL, freq_t_x4 REAL, volt_recovery_time REAL, freq_recovery_time REAL, engine_exhaust_outlet_in REAL, flex_lenght_in REAL, exhaust_flow_m3 REAL, max_back_pressure_kpa REAL, critical_silencer_inlet_diameter_in REAL, hospital_silencer_inlet_diameter_in REAL, critical_sieo_back_pressure_kpa REAL, hospital_sieo_back_pressure_kpa REAL, lenght REAL, width REAL, total_height_with_flex REAL, weight REAL, radiator_to_skid REAL, exhaust_offset_left_right REAL, exhaust_height REAL, rad_duct_height REAL, outlet_duct_area REAL, rad_duct_width REAL, inlet_duct_area REAL, inlet_duct_area1 REAL, skid_to_duct_flange_height REAL, fuel_supply_inlet REAL, fuel_consumption REAL, inlet_fuel_pressure REAL, gs_lenght REAL, gs_width REAL, gs_height REAL, k_factor REAL, alt_temp_rise_80c REAL, alt_temp_rise_105c REAL, alt_temp_rise_125c REAL, alt_temp_rise_130c REAL, alt_temp_rise_150c REAL);
INSERT INTO generator (id, model, emission_level, alternator, alternator_lead, excitation_system, engine_model, brivetia_site_id, active, stationary_emergency, stationary_emergency_t4, stationary_non_emergency, nonroad, ul_2200, seismic, csa, id_voltage, id_fuel_type, id_frequency, phase, num_cylinders, rpm, base_alt, base_temp, alt_derate_base, temp_derate_base, exhaust_temp_c, model_kw, base_kva, sub_trans_react, cstandby_150, cstandby_130, cprime_125, cprime_105, ccontinuous_125, ccontinuous_105, ccontinuous_80, starting_kva, engine_disp, starting_power, engine_bhp, alt_derate_slope, temp_derate_slope, base_freq_dip_kw, base_freq_dip, alt_x1, alt_x2, alt_x3, alt_x4, freq_x1, freq_x2, freq_x3, freq_x4, regen_kw, alt_t, alt_t_x1, alt_t_x2, alt_t_x3, alt_t_x4, freq_t, freq_t_x1, freq_t_x2, freq_t_x3, freq_t_x4, volt_recovery_time, freq_recovery_time, engine_exhaust_outlet_in, flex_lenght_in, exhaust_flow_m3, max_back_pressure_kpa, critical_silencer_inlet_diameter_in, hospital_silencer_inlet_diameter_in, critical_sieo_back_pressure_kpa, hospital_sieo_back_pressure_kpa, lenght, width, total_height_with_flex, weight, radiator_to_skid, exhaust_offset_left_right, exhaust_height, rad_duct_height, outlet_duct_area, rad_duct_width, inlet_duct_area, inlet_duct_area1, skid_to_duct_flange_height, fuel_supply_inlet, fuel_consumption, inlet_fuel_pressure, gs_lenght, gs_width, gs_height, k_factor, alt_temp_rise_80c, alt_temp_rise_105c, alt_temp_rise_125c, alt_temp_rise_130c, alt_temp_rise_150c) VALUES
(1, 'BD20', 'EPA Tier 4 Final', '4P5X', '12', 'STATIC', 'BE-2.2D', 'BRV-BD20-01', 1, 1, 1, 1, 0, 1, 1, 1, 1, 1, 1, 3, 4, 1800, 3280, 104, 1000, 10, 550, 20, 25, 0.18, 20, 19.2, 18, 16.8, 16, 15, 13.6, 75, 2.2, 30, 34, 3.5, 1.5, 25, 20, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 3, 2.0, 0.6, 0.3, 0.08, 0.02, 4.0, 0.4, 0.4, 0.15, 0.05, 2.0, 4.0, 2.0, 12, 4.5, 10.0, 2.5, 2.5, 1.5, 2.2, 60, 30, 45, 1000, 4, -5, 40, 24, 720, 24, 900, 1080, 22, 0.5, 0.007, 0, 80, 38, 60, 0.3, 15.6, 18.6, 21, 21.6, 23),
(2, 'BD20', 'EPA Tier 4 Final', '4P5X', '4', 'STATIC', 'BE-2.2D', 'BRV-BD20-02', 1, 1, 1, 1, 0, 1, 1, 1, 6, 1, 1, 1, 4, 1800, 3280, 104, 1000, 10, 550, 20, 25, 0.18, 20, 19.2, 18, 16.8, 16, 15, 13.6, 75, 2.2, 30, 34, 3.5, 1.5, 25, 20, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 3, 2.0, 0.6, 0.3, 0.08, 0.02, 4.0, 0.4, 0.4, 0.15, 0.05, 2.0, 4.0, 2.0, 12, 4.5, 10.0, 2.5, 2.5, 1.5, 2.2, 60, 30, 45, 1000, 4, -5, 40, 24, 720, 24, 900, 1080, 22, 0.5, 0.007, 0, 80, 38, 60, 0.3, 15.6, 18.6, 21, 21.6, 23),
(3, 'BD60', 'EPA Tier 3', '4R9X', '12', 'PMG', 'BE-4.5DT', 'BRV-BD60-03', 1, 1, 0, 0, 0, 1, 1, 1, 1, 1, 1, 3, 4, 1800, 3280, 104, 1000, 10, 540, 60, 75, 0.16, 60, 57.6, 54, 50.4, 48, 45, 40.8, 230, 4.5, 90, 97, 3.5, 1.5, 75, 24, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 9, 2.0, 0.6, 0.3, 0.08, 0.02, 4.0, 0.4, 0.4, 0.15, 0.05, 2.0, 4.0, 3.0, 14, 13, 10.0, 3.0, 3.5, 1.5, 2.2, 84, 40, 56, 2200, 4, 0, 52, 32, 1300, 32, 1550, 1850, 30, 0.5, 0.018, 0, 104, 48, 71, 0.3, 46.8, 55.8, 63, 64.8, 69),
(4, 'BD60', 'EPA Tier 3', '4R9X', '12', 'PMG', 'BE-4.5DT', 'BRV-BD60-04', 1, 1, 0, 0, 0, 1, 1, 1, 2, 1, 1, 3, 4, 1800, 3280, 104, 1000, 10, 540, 60, 75, 0.16, 60, 57.6, 54, 50.4, 48, 45, 40.8, 230, 4.5, 90, 97, 3.5, 1.5, 75, 24, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 9, 2.0, 0.6, 0.3, 0.08, 0.02, 4.0, 0.4, 0.4, 0.15, 0.05, 2.0, 4.0, 3.0, 14, 13, 10.0, 3.0, 3.5, 1.5, 2.2, 84, 40, 56, 2200, 4, 0, 52, 32, 1300, 32, 1550, 1850, 30, 0.5, 0.018, 0, 104, 48, 71, 0.3, 46.8, 55.8, 63, 64.8, 69),
(5, 'BD60', 'EPA Tier 3', '4R9X', '4', 'PMG', 'BE-4.5DT', 'BRV-BD60-05', 1, 1, 0, 0, 0, 1, 1, 1, 6, 1, 1, 1, 4, 1800, 3280, 104, 1000, 10, 540, 60, 75, 0.16, 60, 57.6, 54, 50.4, 48, 45, 40.8, 230, 4.5, 90, 97, 3.5, 1.5, 75, 24, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 9, 2.0, 0.6, 0.3, 0.08, 0.02, 4.0, 0.4, 0.4, 0.15, 0.05, 2.0, 4.0, 3.0, 14, 13, 10.0, 3.0, 3.5, 1.5, 2.2, 84, 40, 56, 2200, 4, 0, 52, 32, 1300, 32, 1550, 1850, 30, 0.5, 0.018, 0, 104, 48, 71, 0.3, 46.8, 55.8, 63, 64.8, 69),
(6, 'BD150', 'EPA Tier 3', '4UA13', '12', 'PMG', 'BE-6.8DT', 'BRV-BD150-06', 1, 1, 0, 0, 0, 1, 1, 1, 1, 1, 1, 3, 6, 1800, 3280, 104, 1000, 10, 510, 150, 187.5, 0.14, 150, 144, 135, 126, 120, 112.5, 102, 580, 6.8, 225, 235, 3.5, 1.5, 187.5, 26, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 22.5, 2.0, 0.6, 0.3, 0.08, 0.02, 4.0, 0.4, 0.4, 0.15, 0.05, 2.0, 4.0, 4.0, 18, 31, 7.5, 4.0, 5.0, 1.5, 2.2, 110, 45, 70, 4200, -6, 6, 66, 40, 2100, 42, 2500, 3000, 38, 0.75, 0.042, 0, 130, 53, 85, 0.3, 117, 139.5, 157.5, 162, 172.5),
(7, 'BD150', 'EPA Tier 3', '4UA13', '12', 'PMG', 'BE-6.8DT', 'BRV-BD150-07', 1, 1, 0, 0, 0, 1, 1, 1, 2, 1, 1, 3, 6, 1800, 3280, 104, 1000, 10, 510, 150, 187.5, 0.14, 150, 144, 135, 126, 120, 112.5, 102, 580, 6.8, 225, 235, 3.5, 1.5, 187.5, 26, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 22.5, 2.0, 0.6, 0.3, 0.08, 0.02, 4.0, 0.4, 0.4, 0.15, 0.05, 2.0, 4.0, 4.0, 18, 31, 7.5, 4.0, 5.0, 1.5, 2.2, 110, 45, 70, 4200, -6, 6, 66, 40, 2100, 42, 2500, 3000, 38, 0.75, 0.042, 0, 130, 53, 85, 0.3, 117, 139.5, 157.5, 162, 172.5),
(8, 'BD150', 'EPA Tier 3', '4UA15', '12', 'PMG', 'BE-6.8DT', 'BRV-BD150-08', 1, 1, 0, 0, 0, 1, 1, 1, 2, 1, 1, 3, 6, 1800, 3280, 104, 1000, 10, 510, 150, 215.6, 0.14, 150, 144, 135, 126, 120, 112.5, 102, 725, 6.8, 225, 235, 3.5, 1.5, 187.5, 26, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 22.5, 2.0, 0.6, 0.3, 0.08, 0.02, 4.0, 0.4, 0.4, 0.15, 0.05, 2.0, 4.0, 4.0, 18, 31, 7.5, 4.0, 5.0, 1.5, 2.2, 110, 45, 70, 4200, -6, 6, 66, 40, 2100, 42, 2500, 3000, 38, 0.75, 0.042, 0, 130, 53, 85, 0.3, 134.6, 160.4, 181.1, 186.3, 198.4),
(9, 'BD150', 'EPA Tier 3', '4UA13', '12', 'PMG', 'BE-6.8DT', 'BRV-BD150-09', 1, 1, 0, 0, 0, 1, 1, 1, 3, 1, 1, 3, 6, 1800, 3280, 104, 1000, 10, 510, 150, 187.5, 0.14, 150, 144, 135, 126, 120, 112.5, 102, 580, 6.8, 225, 235, 3.5, 1.5, 187.5, 26, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 22.5, 2.0, 0.6, 0.3, 0.08, 0.02, 4.0, 0.4, 0.4, 0.15, 0.05, 2.0, 4.0, 4.0, 18, 31, 7.5, 4.0, 5.0, 1.5, 2.2, 110, 45, 70, 4200, -6, 6, 66, 40, 2100, 42, 2500, 3000, 38, 0.75, 0.042, 0, 130, 53, 85, 0.3, 117, 139.5, 157.5, 162, 172.5),
(10, 'BD300', 'EPA Tier 2', '5M4027', '12', 'PMG', 'BE-13DT', 'BRV-BD300-10', 1, 1, 0, 0, 0, 1, 1, 1, 1, 1, 1, 3, 6, 1800, 3280, 104, 1000, 10, 490, 300, 375, 0.13, 300, 288, 270, 252, 240, 225, 204, 1150, 13.0, 450, 460, 3.5, 1.5, 375, 28, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 45, 2.0, 0.6, 0.3, 0.08, 0.02, 4.0, 0.4, 0.4, 0.15, 0.05, 2.0, 4.0, 6.0, 18, 62, 6.7, 6.0, 6.0, 1.5, 2.2, 150, 60, 85, 7500, -8, 8, 80, 52, 3650, 56, 4400, 5200, 46, 0.75, 0.081, 0, 170, 68, 100, 0.3, 234, 279, 315, 324, 345),
(11, 'BD300', 'EPA Tier 2', '5M4027', '12', 'PMG', 'BE-13DT', 'BRV-BD300-11', 1, 1, 0, 0, 0, 1, 1, 1, 2, 1, 1, 3, 6, 1800, 3280, 104, 1000, 10, 490, 300, 375, 0.13, 300, 288, 270, 252, 240, 225, 204, 1150, 13.0, 450, 460, 3.5, 1.5, 375, 28, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 45, 2.0, 0.6, 0.3, 0.08, 0.02, 4.0, 0.4, 0.4, 0.15, 0.05, 2.0, 4.0, 6.0, 18, 62, 6.7, 6.0, 6.0, 1.5, 2.2, 150, 60, 85, 7500, -8, 8, 80, 52, 3650, 56, 4400, 5200, 46, 0.75, 0.081, 0, 170, 68, 100, 0.3, 234, 279, 315, 324, 345),
(12, 'BD300', 'EPA Tier 2', '5M4027', '12', 'PMG', 'BE-13DT', 'BRV-BD300-12', 1, 1, 0, 0, 0, 1, 1, 1, 3, 1, 1, 3, 6, 1800, 3280, 104, 1000, 10, 490, 300, 375, 0.13, 300, 288, 270, 252, 240, 225, 204, 1150, 13.0, 450, 460, 3.5, 1.5, 375, 28, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 45, 2.0, 0.6, 0.3, 0.08, 0.02, 4.0, 0.4, 0.4, 0.15, 0.05, 2.0, 4.0, 6.0, 18, 62, 6.7, 6.0, 6.0, 1.5, 2.2, 150, 60, 85, 7500, -8, 8, 80, 52, 3650, 56, 4400, 5200, 46, 0.75, 0.081, 0, 170, 68, 100, 0.3, 234, 279, 315, 324, 345),
(13, 'BD500', 'EPA Tier 4 Final', '6M4044', '12', 'PMG', 'BE-18DT', 'BRV-BD500-13', 1, 1, 1, 1, 0, 1, 1, 1, 1, 1, 1, 3, 6, 1800, 3280, 104, 1000, 10, 480, 500, 625, 0.12, 500, 480, 450, 420, 400, 375, 340, 2000, 18.1, 750, 755, 3.5, 1.5, 625, 30, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 75, 2.0, 0.6, 0.3, 0.08, 0.02, 4.0, 0.4, 0.4, 0.15, 0.05, 2.0, 4.0, 8.0, 24, 108, 6.7, 8.0, 8.0, 1.5, 2.2, 190, 75, 95, 11000, -10, 10, 90, 64, 5600, 70, 6700, 8000, 54, 1.0, 0.132, 0, 210, 83, 110, 0.3, 390, 465, 525, 540, 575),
(14, 'BD500', 'EPA Tier 4 Final', '6M4044', '12', 'PMG', 'BE-18DT', 'BRV-BD500-14', 1, 1, 1, 1, 0, 1, 1, 1, 2, 1, 1, 3, 6, 1800, 3280, 104, 1000, 10, 480, 500, 625, 0.12, 500, 480, 450, 420, 400, 375, 340, 2000, 18.1, 750, 755, 3.5, 1.5, 625, 30, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 75, 2.0, 0.6, 0.3, 0.08, 0.02, 4.0, 0.4, 0.4, 0.15, 0.05, 2.0, 4.0, 8.0, 24, 108, 6.7, 8.0, 8.0, 1.5, 2.2, 190, 75, 95, 11000, -10, 10, 90, 64, 5600, 70, 6700, 8000, 54, 1.0, 0.132, 0, 210, 83, 110, 0.3, 390, 465, 525, 540, 575),
(15, 'BG60', 'EPA Certified SI', '4R9X', '12', 'STATIC', 'BE-5.7G', 'BRV-BG60-15', 1, 1, 0, 1, 0, 1, 1, 1, 1, 4, 1, 3, 8, 1800, 1000, 77, 1000, 10, 650, 60, 75, 0.16, 60, 57.6, 54, 50.4, 48, 45, 40.8, 220, 5.7, 78, 100, 4.0, 2.0, 75, 32, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 9, 2.5, 0.6, 0.3, 0.08, 0.02, 6.0, 0.4, 0.4, 0.15, 0.05, 2.5, 6.0, 3.0, 14, 14.5, 10.0, 3.0, 3.5, 1.5, 2.2, 88, 40, 58, 2100, 4, 0, 54, 32, 1350, 32, 1600, 1900, 30, 1.0, 22.7, 5, 108, 48, 73, 0.3, 46.8, 55.8, 63, 64.8, 69),
(16, 'BG150', 'EPA Certified SI', '4UA13', '12', 'PMG', 'BE-14.6G', 'BRV-BG150-16', 1, 1, 0, 1, 0, 1, 1, 1, 1, 4, 1, 3, 8, 1800, 1000, 77, 1000, 10, 650, 150, 187.5, 0.14, 150, 144, 135, 126, 120, 112.5, 102, 560, 14.6, 195, 245, 4.0, 2.0, 187.5, 38, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 22.5, 2.5, 0.6, 0.3, 0.08, 0.02, 6.0, 0.4, 0.4, 0.15, 0.05, 2.5, 6.0, 4.0, 18, 34, 7.5, 4.0, 5.0, 1.5, 2.2, 120, 48, 74, 4600, -6, 6, 70, 42, 2300, 44, 2750, 3300, 40, 1.5, 54, 7, 140, 56, 89, 0.3, 117, 139.5, 157.5, 162, 172.5),
(17, 'BG150', 'EPA Certified SI', '4UA13', '12', 'PMG', 'BE-14.6G', 'BRV-BG150-17', 1, 1, 0, 1, 0, 1, 1, 1, 2, 4, 1, 3, 8, 1800, 1000, 77, 1000, 10, 650, 150, 187.5, 0.14, 150, 144, 135, 126, 120, 112.5, 102, 560, 14.6, 195, 245, 4.0, 2.0, 187.5, 38, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 22.5, 2.5, 0.6, 0.3, 0.08, 0.02, 6.0, 0.4, 0.4, 0.15, 0.05, 2.5, 6.0, 4.0, 18, 34, 7.5, 4.0, 5.0, 1.5, 2.2, 120, 48, 74, 4600, -6, 6, 70, 42, 2300, 44, 2750, 3300, 40, 1.5, 54, 7, 140, 56, 89, 0.3, 117, 139.5, 157.5, 162, 172.5),
(18, 'BD20', 'EU Stage II', '4P5X', '12', 'STATIC', 'BE-2.2D', 'BRV-BD20-18', 1, 1, 0, 0, 0, 0, 0, 0, 5, 1, 2, 3, 4, 1500, 3280, 104, 1000, 10, 550, 16, 20, 0.18, 16, 15.4, 14.4, 13.4, 12.8, 12, 10.9, 62, 2.2, 24, 29, 3.5, 1.5, 20, 20, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 2.4, 2.0, 0.6, 0.3, 0.08, 0.02, 4.0, 0.4, 0.4, 0.15, 0.05, 2.0, 4.0, 2.0, 12, 3.7, 10.0, 2.5, 2.5, 1.5, 2.2, 60, 30, 45, 1000, 4, -5, 40, 24, 720, 24, 900, 1080, 22, 0.5, 0.006, 0, 80, 38, 60, 0.3, 12.5, 14.9, 16.8, 17.3, 18.4),
(19, 'BD60', 'EU Stage II', '4R9X', '12', 'PMG', 'BE-4.5DT', 'BRV-BD60-19', 1, 1, 0, 0, 0, 0, 0, 0, 5, 1, 2, 3, 4, 1500, 3280, 104, 1000, 10, 540, 50, 62.5, 0.16, 50, 48, 45, 42, 40, 37.5, 34, 191, 4.5, 75, 82, 3.5, 1.5, 62.5, 24, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 7.5, 2.0, 0.6, 0.3, 0.08, 0.02, 4.0, 0.4, 0.4, 0.15, 0.05, 2.0, 4.0, 3.0, 14, 10.8, 10.0, 3.0, 3.5, 1.5, 2.2, 84, 40, 56, 2200, 4, 0, 52, 32, 1300, 32, 1550, 1850, 30, 0.5, 0.015, 0, 104, 48, 71, 0.3, 39, 46.5, 52.5, 54, 57.5),
(20, 'BD150', 'EU Stage II', '4UA13', '12', 'PMG', 'BE-6.8DT', 'BRV-BD150-20', 1, 1, 0, 0, 0, 0, 0, 0, 5, 1, 2, 3, 6, 1500, 3280, 104, 1000, 10, 510, 125, 156.2, 0.14, 125, 120, 112.5, 105, 100, 93.8, 85, 481, 6.8, 188, 200, 3.5, 1.5, 156.2, 26, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 18.8, 2.0, 0.6, 0.3, 0.08, 0.02, 4.0, 0.4, 0.4, 0.15, 0.05, 2.0, 4.0, 4.0, 18, 25.7, 7.5, 4.0, 5.0, 1.5, 2.2, 110, 45, 70, 4200, -6, 6, 66, 40, 2100, 42, 2500, 3000, 38, 0.75, 0.035, 0, 130, 53, 85, 0.3, 97.5, 116.2, 131.2, 135, 143.8),
(21, 'BD150', 'EU Stage II', '4UA13', '12', 'PMG', 'BE-6.8DT', 'BRV-BD150-21', 1, 1, 0, 0, 0, 0, 0, 0, 4, 1, 2, 3, 6, 1500, 3280, 104, 1000, 10, 510, 125, 156.2, 0.14, 125, 120, 112.5, 105, 100, 93.8, 85, 481, 6.8, 188, 200, 3.5, 1.5, 156.2, 26, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 18.8, 2.0, 0.6, 0.3, 0.08, 0.02, 4.0, 0.4, 0.4, 0.15, 0.05, 2.0, 4.0, 4.0, 18, 25.7, 7.5, 4.0, 5.0, 1.5, 2.2, 110, 45, 70, 4200, -6, 6, 66, 40, 2100, 42, 2500, 3000, 38, 0.75, 0.035, 0, 130, 53, 85, 0.3, 97.5, 116.2, 131.2, 135, 143.8),
(22, 'BD300', 'EU Stage II', '5M4027', '12', 'PMG', 'BE-13DT', 'BRV-BD300-22', 1, 1, 0, 0, 0, 0, 0, 0, 5, 1, 2, 3, 6, 1500, 3280, 104, 1000, 10, 490, 250, 312.5, 0.13, 250, 240, 225, 210, 200, 187.5, 170, 954, 13.0, 375, 391, 3.5, 1.5, 312.5, 28, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 37.5, 2.0, 0.6, 0.3, 0.08, 0.02, 4.0, 0.4, 0.4, 0.15, 0.05, 2.0, 4.0, 6.0, 18, 51.5, 6.7, 6.0, 6.0, 1.5, 2.2, 150, 60, 85, 7500, -8, 8, 80, 52, 3650, 56, 4400, 5200, 46, 0.75, 0.067, 0, 170, 68, 100, 0.3, 195, 232.5, 262.5, 270, 287.5),
(23, 'BD500', 'EU Stage II', '6M4044', '12', 'PMG', 'BE-18DT', 'BRV-BD500-23', 1, 1, 0, 0, 0, 0, 0, 0, 5, 1, 2, 3, 6, 1500, 3280, 104, 1000, 10, 480, 400, 500, 0.12, 400, 384, 360, 336, 320, 300, 272, 1660, 18.1, 600, 642, 3.5, 1.5, 500, 30, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 60, 2.0, 0.6, 0.3, 0.08, 0.02, 4.0, 0.4, 0.4, 0.15, 0.05, 2.0, 4.0, 8.0, 24, 89.6, 6.7, 8.0, 8.0, 1.5, 2.2, 190, 75, 95, 11000, -10, 10, 90, 64, 5600, 70, 6700, 8000, 54, 1.0, 0.11, 0, 210, 83, 110, 0.3, 312, 372, 420, 432, 460),
(24, 'BG150', 'Non-certified', '4UA13', '12', 'PMG', 'BE-14.6G', 'BRV-BG150-24', 1, 1, 0, 0, 0, 0, 0, 0, 5, 4, 2, 3, 8, 1500, 1000, 77, 1000, 10, 650, 125, 156.2, 0.14, 125, 120, 112.5, 105, 100, 93.8, 85, 465, 14.6, 162, 208, 4.0, 2.0, 156.2, 38, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 18.8, 2.5, 0.6, 0.3, 0.08, 0.02, 6.0, 0.4, 0.4, 0.15, 0.05, 2.5, 6.0, 4.0, 18, 28.2, 7.5, 4.0, 5.0, 1.5, 2.2, 120, 48, 74, 4600, -6, 6, 70, 42, 2300, 44, 2750, 3300, 40, 1.5, 44.82, 7, 140, 56, 89, 0.3, 97.5, 116.2, 131.2, 135, 143.8),
(25, 'BG150', 'EPA Certified SI', '4UA13', '12', 'PMG', 'BE-14.6G', 'BRV-BG150-25', 1, 1, 0, 1, 0, 1, 1, 1, 1, 2, 1, 3, 8, 1800, 1000, 77, 1000, 10, 650, 150, 187.5, 0.14, 150, 144, 135, 126, 120, 112.5, 102, 560, 14.6, 195, 245, 4.0, 2.0, 187.5, 38, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 22.5, 2.5, 0.6, 0.3, 0.08, 0.02, 6.0, 0.4, 0.4, 0.15, 0.05, 2.5, 6.0, 4.0, 18, 34, 7.5, 4.0, 5.0, 1.5, 2.2, 120, 48, 74, 4600, -6, 6, 70, 42, 2300, 44, 2750, 3300, 40, 1.25, 21.6, 11, 140, 56, 89, 0.3, 117, 139.5, 157.5, 162, 172.5),
(26, 'BG150', 'EPA Certified SI', '4UA13', '12', 'PMG', 'BE-14.6G', 'BRV-BG150-26', 1, 1, 0, 1, 0, 1, 1, 1, 1, 3, 1, 3, 8, 1800, 1000, 77, 1000, 10, 650, 150, 187.5, 0.14, 150, 144, 135, 126, 120, 112.5, 102, 560, 14.6, 195, 245, 4.0, 2.0, 187.5, 38, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 22.5, 2.5, 0.6, 0.3, 0.08, 0.02, 6.0, 0.4, 0.4, 0.15, 0.05, 2.5, 6.0, 4.0, 18, 34, 7.5, 4.0, 5.0, 1.5, 2.2, 120, 48, 74, 4600, -6, 6, 70, 42, 2300, 44, 2750, 3300, 40, 0.5, 0.08, 0, 140, 56, 89, 0.3, 117, 139.5, 157.5, 162, 172.5),
(27, 'BG150', 'EPA Certified SI', '4UA13', '12', 'PMG', 'BE-14.6G', 'BRV-BG150-27', 1, 1, 0, 1, 0, 1, 1, 1, 1, 5, 1, 3, 8, 1800, 1000, 77, 1000, 10, 650, 135, 187.5, 0.14, 135, 129.6, 121.5, 113.4, 108, 101.2, 91.8, 560, 14.6, 176, 220, 4.0, 2.0, 187.5, 38, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 20.3, 2.5, 0.6, 0.3, 0.08, 0.02, 6.0, 0.4, 0.4, 0.15, 0.05, 2.5, 6.0, 4.0, 18, 34, 7.5, 4.0, 5.0, 1.5, 2.2, 120, 48, 74, 4600, -6, 6, 70, 42, 2300, 44, 2750, 3300, 40, 1.5, 40.5, 7, 140, 56, 89, 0.3, 117, 139.5, 157.5, 162, 172.5),
(28, 'BD150', 'EPA Tier 3', '4UA13', '12', 'PMG', 'BE-6.8DT', 'BRV-BD150-28', 1, 1, 0, 0, 0, 1, 1, 1, 1, 6, 1, 3, 6, 1800, 3280, 104, 1000, 10, 510, 150, 187.5, 0.14, 150, 144, 135, 126, 120, 112.5, 102, 580, 6.8, 225, 235, 3.5, 1.5, 187.5, 26, 1.25, -0.35, 0.15, -0.05, 0.6, 0.25, 0.1, 0.05, 22.5, 2.0, 0.6, 0.3, 0.08, 0.02, 4.0, 0.4, 0.4, 0.15, 0.05, 2.0, 4.0, 4.0, 18, 31, 7.5, 4.0, 5.0, 1.5, 2.2, 110, 45, 70, 4200, -6, 6, 66, 40, 2100, 42, 2500, 3000, 38, 1.0, 28.4, 7, 130, 53, 85, 0.3, 117, 139.5, 157.5, 162, 172.5);

-- generator_region and country_region: a genset is offered in a country through a region (region ids of UserData.sql)
CREATE TABLE generator_region (id_generator INTEGER NOT NULL, id_region INTEGER NOT NULL);
INSERT INTO generator_region (id_generator, id_region) SELECT id, 1 FROM generator WHERE id_frequency = 1;
INSERT INTO generator_region (id_generator, id_region) SELECT id, 2 FROM generator;
INSERT INTO generator_region (id_generator, id_region) SELECT id, 3 FROM generator WHERE id_frequency = 2;
INSERT INTO generator_region (id_generator, id_region) SELECT id, 4 FROM generator;
INSERT INTO generator_region (id_generator, id_region) SELECT id, 5 FROM generator WHERE id_frequency = 2;
CREATE TABLE country_region (id_country INTEGER NOT NULL, id_region INTEGER NOT NULL);
INSERT INTO country_region (id_country, id_region) VALUES (235, 1), (39, 1), (143, 1), (179, 1);
INSERT INTO country_region (id_country, id_region) VALUES (32, 2), (45, 2), (63, 2);
INSERT INTO country_region (id_country, id_region) VALUES (76, 3), (83, 3), (210, 3), (234, 3);
INSERT INTO country_region (id_country, id_region) VALUES (7, 4), (195, 4);
INSERT INTO country_region (id_country, id_region) VALUES (14, 5), (46, 5), (105, 5), (120, 5), (159, 5);

-- model_sound_level: dB(A) at 23 ft, sound_level 0 = weather enclosure, 1 and 2 = sound enclosure levels
CREATE TABLE model_sound_level (id_model INTEGER NOT NULL, sound_level INTEGER NOT NULL, dba TEXT);
INSERT INTO model_sound_level (id_model, sound_level, dba) VALUES (1, 0, '72.5'), (1, 1, '68.0'), (1, 2, '63.5');
INSERT INTO model_sound_level (id_model, sound_level, dba) VALUES (2, 0, '78.1'), (2, 1, '71.9'), (2, 2, '66.4');
INSERT INTO model_sound_level (id_model, sound_level, dba) VALUES (3, 0, '82.0'), (3, 1, '75.6'), (3, 2, '70.2');
INSERT INTO model_sound_level (id_model, sound_level, dba) VALUES (4, 0, '86.5'), (4, 1, '78.3'), (4, 2, '73.0');
INSERT INTO model_sound_level (id_model, sound_level, dba) VALUES (5, 0, '90.3'), (5, 1, '81.4'), (5, 2, '75.8');
INSERT INTO model_sound_level (id_model, sound_level, dba) VALUES (6, 0, '75.4'), (6, 1, '69.8'), (6, 2, '64.9');
INSERT INTO model_sound_level (id_model, sound_level, dba) VALUES (7, 0, '80.2'), (7, 1, '74.0'), (7, 2, '68.7');

-- distributor: Country 'USA' (found by zipcode), 'Canada' (found by state), other countries by their name without spaces
CREATE TABLE distributor (id INTEGER PRIMARY KEY, zipcode TEXT, city TEXT, county TEXT, state TEXT, Country TEXT, Dist_1_Name TEXT, Dist_1_Adress TEXT, Dist_1_City TEXT, Dist_1_State TEXT, Dist_1_Zip TEXT, Dist_1_Phone TEXT, Dist_1_Phone2 TEXT, Dist_1_Website TEXT, Dist_1_Mail TEXT, Dist_1_AM_Email TEXT, Dist_2_Name TEXT, Dist_2_Adress TEXT, Dist_2_City TEXT, Dist_2_State TEXT, Dist_2_Zip TEXT, Dist_2_Phone TEXT, Dist_2_Phone2 TEXT, Dist_2_Website TEXT, Dist_2_Mail TEXT, Dist_2_AM_Email TEXT);
INSERT INTO distributor (id, zipcode, city, county, state, Country, Dist_1_Name, Dist_1_Adress, Dist_1_City, Dist_1_State, Dist_1_Zip, Dist_1_Phone, Dist_1_Phone2, Dist_1_Website, Dist_1_Mail, Dist_1_AM_Email, Dist_2_Name, Dist_2_Adress, Dist_2_City, Dist_2_State, Dist_2_Zip, Dist_2_Phone, Dist_2_Phone2, Dist_2_Website, Dist_2_Mail, Dist_2_AM_Email) VALUES
(1, '10001', 'New York', 'New York', 'NY', 'USA', 'Empire Power Systems', '120 West 31st Street', 'New York', 'NY', '10001', '212-555-0140', '212-555-0141', 'www.empirepower.example', 'sales@empirepower.example', 'am.east@brivetia.example', 'Hudson Generator Service', '45 River Road', 'Newark', 'NJ', '07105', '973-555-0112', '', 'www.hudsongen.example', 'info@hudsongen.example', 'am.east@brivetia.example'),
(2, '30303', 'Atlanta', 'Fulton', 'GA', 'USA', 'Peachtree Power', '200 Peachtree Street', 'Atlanta', 'GA', '30303', '404-555-0170', '', 'www.peachtreepower.example', 'sales@peachtreepower.example', 'am.southeast@brivetia.example', '', '', '', '', '', '', '', '', '', ''),
(3, '53202', 'Milwaukee', 'Milwaukee', 'WI', 'USA', 'Lakeshore Energy Equipment', '777 East Wisconsin Avenue', 'Milwaukee', 'WI', '53202', '414-555-0123', '414-555-0124', 'www.lakeshore-energy.example', 'quotes@lakeshore-energy.example', 'am.midwest@brivetia.example', 'Badger Standby Power', '12 Industrial Drive', 'Madison', 'WI', '53704', '608-555-0199', '', 'www.badgerstandby.example', 'info@badgerstandby.example', 'am.midwest@brivetia.example'),
(4, '77002', 'Houston', 'Harris', 'TX', 'USA', 'Gulf Coast Generators', '1001 Main Street', 'Houston', 'TX', '77002', '713-555-0150', '', 'www.gulfcoastgen.example', 'sales@gulfcoastgen.example', 'am.south@brivetia.example', '', '', '', '', '', '', '', '', '', ''),
(5, '90012', 'Los Angeles', 'Los Angeles', 'CA', 'USA', 'Pacific Power Solutions', '350 South Grand Avenue', 'Los Angeles', 'CA', '90071', '213-555-0188', '213-555-0189', 'www.pacificpower.example', 'sales@pacificpower.example', 'am.west@brivetia.example', 'Sierra Generator Rental', '80 Valley Boulevard', 'Fresno', 'CA', '93721', '559-555-0130', '', 'www.sierragen.example', 'rent@sierragen.example', 'am.west@brivetia.example'),
(6, 'M5H 2N2', 'Toronto', '', 'ON', 'Canada', 'Northern Lights Power', '100 King Street West', 'Toronto', 'ON', 'M5H 2N2', '416-555-0111', '', 'www.northernlightspower.example', 'sales@northernlightspower.example', 'am.canada@brivetia.example', '', '', '', '', '', '', '', '', '', ''),
(7, 'H3B 1A7', 'Montréal', '', 'QC', 'Canada', 'Énergie Saint-Laurent', '1000 rue Sherbrooke Ouest', 'Montréal', 'QC', 'H3B 1A7', '514-555-0177', '514-555-0178', 'www.energie-stlaurent.example', 'ventes@energie-stlaurent.example', 'am.canada@brivetia.example', '', '', '', '', '', '', '', '', '', ''),
(8, '75008', 'Paris', '', '', 'France', 'Groupes Électrogènes de France', '10 rue de la Paix', 'Paris', '', '75002', '+33 1 55 55 01 20', '', 'www.gef.example', 'contact@gef.example', 'am.europe@brivetia.example', '', '', '', '', '', '', '', '', '', ''),
(9, '11564', 'Riyadh', '', '', 'SaudiArabia', 'Arabian Power Systems', 'King Fahd Road', 'Riyadh', '', '11564', '+966 11 555 0100', '', 'www.arabianpower.example', 'sales@arabianpower.example', 'am.mea@brivetia.example', '', '', '', '', '', '', '', '', '', '');

-- battery and model_battery: the starting battery for a kW range and fuel
CREATE TABLE battery (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO battery (id, name) VALUES (1, 'BATTERY_12V_650CCA'), (2, 'BATTERY_12V_950CCA'), (3, 'BATTERY_24V_2X950CCA');
CREATE TABLE model_battery (id INTEGER PRIMARY KEY, id_battery INTEGER NOT NULL, id_fuel_type INTEGER NULL, min_kw REAL NOT NULL, max_kw REAL NOT NULL);
INSERT INTO model_battery (id, id_battery, id_fuel_type, min_kw, max_kw) VALUES (1, 1, 1, 0, 99.9), (2, 2, 1, 100, 249.9), (3, 3, 1, 250, 3000), (4, 1, 4, 0, 99.9), (5, 2, 4, 100, 3000);

-- literature_kit
CREATE TABLE literature_kit (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO literature_kit (id, name) VALUES (1, 'LITERATURE_KIT_STANDARD'), (2, 'LITERATURE_KIT_PRODUCTION'), (3, 'LITERATURE_KIT_ELECTRONIC');

-- warranty and model_warranty (names compared by ModelConfigFourthSectionViewModel)
CREATE TABLE warranty (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO warranty (id, name) VALUES (1, 'STANDARD_ONE_YEAR'), (2, 'TWO_YEAR_BASIC_EXTENDED'), (3, 'FIVE_YEAR_BASIC_EXTENDED'), (4, 'FIVE_YEAR_COMPREHENSIVE'), (5, 'TEN_YEAR_MAJOR_COMP'), (6, 'TWO_YEAR_PRIME_EXTENDED');
CREATE TABLE model_warranty (id_model INTEGER NOT NULL, id_warranty INTEGER NOT NULL);
INSERT INTO model_warranty (id_model, id_warranty) VALUES (2, 1), (2, 2), (2, 3), (2, 4), (2, 5), (2, 6), (3, 1), (3, 2), (3, 3), (3, 4), (3, 5), (3, 6), (7, 1), (7, 2), (7, 3), (7, 6);

-- silencer and model_silencer
CREATE TABLE silencer (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO silencer (id, name) VALUES (1, 'CRITICAL_SILENCER'), (2, 'HOSPITAL_SILENCER'), (3, 'RESIDENTIAL_SILENCER');
CREATE TABLE model_silencer (id_model INTEGER NOT NULL, id_silencer INTEGER NOT NULL);
INSERT INTO model_silencer (id_model, id_silencer) VALUES (2, 1), (2, 2), (2, 3), (3, 1), (3, 2), (7, 1), (7, 2);

-- fuel_tank_option and model_fuel_tank_option (state 1 = options for a state-approved tank)
CREATE TABLE fuel_tank_option (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO fuel_tank_option (id, name) VALUES (1, 'TANK_LOW_FUEL_ALARM'), (2, 'TANK_OVERFILL_ALARM'), (3, 'TANK_LEAK_DETECTION'), (4, 'TANK_FILL_EXTENSION'), (5, 'TANK_OVERFILL_PREVENTION_VALVE');
CREATE TABLE model_fuel_tank_option (id_model INTEGER NOT NULL, id_fuel_tank_option INTEGER NOT NULL, state INTEGER NOT NULL);
INSERT INTO model_fuel_tank_option (id_model, id_fuel_tank_option, state) VALUES (2, 1, 0), (2, 2, 0), (2, 3, 0), (2, 1, 1), (2, 2, 1), (2, 3, 1), (2, 4, 1), (2, 5, 1), (3, 1, 0), (3, 2, 0), (3, 3, 0), (3, 1, 1), (3, 2, 1), (3, 3, 1), (3, 4, 1), (3, 5, 1);

-- model_subbase_fuel_tank: subbase tanks in US gallons, by CSA-certified engine or not (engineering_special_only rows are never listed)
CREATE TABLE model_subbase_fuel_tank (id INTEGER PRIMARY KEY, id_model INTEGER NOT NULL, number_of_gallons INTEGER NULL, state_tank INTEGER NOT NULL DEFAULT 0, engineering_special_only INTEGER NOT NULL DEFAULT 0, csa_certified_engine INTEGER NOT NULL DEFAULT 0);
INSERT INTO model_subbase_fuel_tank (id, id_model, number_of_gallons, state_tank, engineering_special_only, csa_certified_engine) VALUES
(1, 2, 100, 0, 0, 1), (2, 2, 200, 0, 0, 1), (3, 2, 200, 1, 0, 1), (4, 2, 500, 0, 1, 1), (5, 2, 100, 0, 0, 0), (6, 2, 200, 0, 0, 0), (7, 2, 200, 1, 0, 0),
(8, 3, 200, 0, 0, 1), (9, 3, 400, 0, 0, 1), (10, 3, 400, 1, 0, 1), (11, 3, 800, 0, 1, 1), (12, 3, 200, 0, 0, 0), (13, 3, 400, 0, 0, 0), (14, 3, 400, 1, 0, 0);

-- enclosure_material, enclosure_type (id 1 = sound enclosure, the one with sound levels) and model_enclosure
CREATE TABLE enclosure_material (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO enclosure_material (id, name) VALUES (1, 'STEEL'), (2, 'ALUMINUM');
CREATE TABLE enclosure_type (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO enclosure_type (id, name) VALUES (1, 'SOUND_ENCLOSURE'), (2, 'WEATHER_ENCLOSURE');
CREATE TABLE model_enclosure (id_model INTEGER NOT NULL, id_enclosure_material INTEGER NOT NULL, id_enclosure_type INTEGER NOT NULL);
INSERT INTO model_enclosure (id_model, id_enclosure_material, id_enclosure_type) VALUES (2, 1, 1), (2, 1, 2), (2, 2, 1), (2, 2, 2), (3, 1, 1), (3, 1, 2), (3, 2, 1), (3, 2, 2), (7, 1, 1), (7, 1, 2), (7, 2, 2);

-- enclosure_option and model_enclosure_option (by enclosure type)
CREATE TABLE enclosure_option (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO enclosure_option (id, name) VALUES (1, 'ENCLOSURE_LIGHT_KIT'), (2, 'ENCLOSURE_HEATER'), (3, 'ENCLOSURE_DOOR_ALARM'), (4, 'ENCLOSURE_SNOW_HOOD');
CREATE TABLE model_enclosure_option (id_model INTEGER NOT NULL, id_enclosure_option INTEGER NOT NULL, id_enclosure_type INTEGER NOT NULL);
INSERT INTO model_enclosure_option (id_model, id_enclosure_option, id_enclosure_type) VALUES (2, 1, 1), (2, 2, 1), (2, 3, 1), (2, 1, 2), (2, 2, 2), (2, 4, 2), (3, 1, 1), (3, 2, 1), (3, 3, 1), (3, 1, 2), (3, 2, 2), (3, 4, 2), (7, 1, 1), (7, 2, 1), (7, 1, 2), (7, 4, 2);

-- circuit_breaker_rating and circuit_breaker_amp (line circuit breaker sizes in A, by model and rating)
CREATE TABLE circuit_breaker_rating (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO circuit_breaker_rating (id, name) VALUES (1, 'CB_80_PERCENT_RATED'), (2, 'CB_100_PERCENT_RATED');
CREATE TABLE circuit_breaker_amp (id_model INTEGER NOT NULL, id_rating INTEGER NOT NULL, value INTEGER NOT NULL);
INSERT INTO circuit_breaker_amp (id_model, id_rating, value) VALUES (2, 1, 100), (2, 1, 125), (2, 1, 150), (2, 1, 175), (2, 1, 200), (2, 1, 225), (2, 1, 250), (2, 2, 100), (2, 2, 125), (2, 2, 150), (2, 2, 200), (2, 2, 250);
INSERT INTO circuit_breaker_amp (id_model, id_rating, value) VALUES (3, 1, 225), (3, 1, 250), (3, 1, 300), (3, 1, 400), (3, 1, 500), (3, 1, 600), (3, 2, 250), (3, 2, 300), (3, 2, 400), (3, 2, 600);
INSERT INTO circuit_breaker_amp (id_model, id_rating, value) VALUES (7, 1, 225), (7, 1, 250), (7, 1, 300), (7, 1, 400), (7, 1, 500), (7, 1, 600), (7, 2, 250), (7, 2, 400), (7, 2, 600);

-- starting_voltage (V DC) and model_starting_voltage, for every model
CREATE TABLE starting_voltage (id INTEGER PRIMARY KEY, value INTEGER NOT NULL);
INSERT INTO starting_voltage (id, value) VALUES (1, 12), (2, 24);
CREATE TABLE model_starting_voltage (id_model INTEGER NOT NULL, id_starting_voltage INTEGER NOT NULL, id_frequency INTEGER NOT NULL);
INSERT INTO model_starting_voltage (id_model, id_starting_voltage, id_frequency) VALUES (1, 1, 1), (1, 1, 2), (2, 1, 1), (2, 1, 2), (3, 1, 1), (3, 2, 1), (3, 1, 2), (3, 2, 2), (4, 2, 1), (4, 2, 2), (5, 2, 1), (5, 2, 2), (6, 1, 1), (6, 1, 2), (7, 1, 1), (7, 2, 1), (7, 1, 2), (7, 2, 2);

-- model_circuit_number: how many line circuit breakers a model takes
CREATE TABLE model_circuit_number (id_model INTEGER NOT NULL, number INTEGER NOT NULL);
INSERT INTO model_circuit_number (id_model, number) VALUES (2, 2), (3, 3), (7, 2);

-- air_cleaner and model_air_cleaner (ul2200 1 = offered when UL 2200 is required)
CREATE TABLE air_cleaner (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO air_cleaner (id, name) VALUES (1, 'STANDARD_AIR_CLEANER'), (2, 'HEAVY_DUTY_AIR_CLEANER');
CREATE TABLE model_air_cleaner (id_model INTEGER NOT NULL, id_air_cleaner INTEGER NOT NULL, ul2200 INTEGER NOT NULL);
INSERT INTO model_air_cleaner (id_model, id_air_cleaner, ul2200) VALUES (2, 1, 0), (2, 2, 0), (2, 1, 1), (2, 2, 1), (3, 1, 0), (3, 2, 0), (3, 1, 1), (3, 2, 1), (7, 1, 0), (7, 1, 1);

-- accessory and model_accessory
CREATE TABLE accessory (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO accessory (id, name) VALUES (1, 'BATTERY_CHARGER_10A'), (2, 'BLOCK_HEATER'), (3, 'ALTERNATOR_STRIP_HEATER'), (4, 'REMOTE_EMERGENCY_STOP'), (5, 'REMOTE_ANNUNCIATOR'), (6, 'RUN_RELAY');
CREATE TABLE model_accessory (id_model INTEGER NOT NULL, id_accessory INTEGER NOT NULL, ul2200 INTEGER NOT NULL);
INSERT INTO model_accessory (id_model, id_accessory, ul2200) VALUES (2, 1, 0), (2, 2, 0), (2, 3, 0), (2, 4, 0), (2, 5, 0), (2, 6, 0), (2, 1, 1), (2, 2, 1), (2, 4, 1), (2, 5, 1);
INSERT INTO model_accessory (id_model, id_accessory, ul2200) VALUES (3, 1, 0), (3, 2, 0), (3, 3, 0), (3, 4, 0), (3, 5, 0), (3, 6, 0), (3, 1, 1), (3, 2, 1), (3, 4, 1), (3, 5, 1);
INSERT INTO model_accessory (id_model, id_accessory, ul2200) VALUES (7, 1, 0), (7, 2, 0), (7, 4, 0), (7, 6, 0), (7, 1, 1), (7, 2, 1), (7, 4, 1);

-- contact_kit and model_contact_kit
CREATE TABLE contact_kit (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO contact_kit (id, name) VALUES (1, 'CONTACT_KIT_COMMON_FAILURE'), (2, 'CONTACT_KIT_10_RELAY');
CREATE TABLE model_contact_kit (id_model INTEGER NOT NULL, id_contact_kit INTEGER NOT NULL, ul2200 INTEGER NOT NULL);
INSERT INTO model_contact_kit (id_model, id_contact_kit, ul2200) VALUES (2, 1, 0), (2, 2, 0), (2, 1, 1), (3, 1, 0), (3, 2, 0), (3, 1, 1), (7, 1, 0), (7, 1, 1);

-- transfer_switch
CREATE TABLE transfer_switch (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO transfer_switch (id, name) VALUES (1, 'STANDARD_TRANSITION_ATS'), (2, 'PROGRAMMED_TRANSITION_ATS'), (3, 'CLOSED_TRANSITION_ATS'), (4, 'SERVICE_ENTRANCE_ATS');

-- controller and model_controller (by frequency)
CREATE TABLE controller (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO controller (id, name) VALUES (1, 'CONTROLLER_BASIC'), (2, 'CONTROLLER_ADVANCED'), (3, 'CONTROLLER_PARALLELING');
CREATE TABLE model_controller (id_model INTEGER NOT NULL, id_controller INTEGER NOT NULL, id_frequency INTEGER NOT NULL);
INSERT INTO model_controller (id_model, id_controller, id_frequency) VALUES (2, 1, 1), (2, 2, 1), (2, 1, 2), (2, 2, 2), (3, 1, 1), (3, 2, 1), (3, 3, 1), (3, 1, 2), (3, 2, 2), (3, 3, 2), (7, 2, 1), (7, 2, 2);

-- cooling_system and model_cooling_system (by frequency)
CREATE TABLE cooling_system (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO cooling_system (id, name) VALUES (1, 'RADIATOR_50C_AMBIENT'), (2, 'RADIATOR_40C_AMBIENT'), (3, 'REMOTE_RADIATOR');
CREATE TABLE model_cooling_system (id_model INTEGER NOT NULL, id_cooling_system INTEGER NOT NULL, id_frequency INTEGER NOT NULL);
INSERT INTO model_cooling_system (id_model, id_cooling_system, id_frequency) VALUES (2, 1, 1), (2, 2, 1), (2, 1, 2), (2, 2, 2), (3, 1, 1), (3, 2, 1), (3, 3, 1), (3, 1, 2), (3, 2, 2), (7, 1, 1), (7, 1, 2);

-- bookmark_document: the spec document to insert at a bookmark, for a model and fuel, a battery, an enclosure or tank option, or an accessory
CREATE TABLE bookmark_document (id INTEGER PRIMARY KEY, id_model INTEGER NULL, id_fuel_type INTEGER NULL, id_model_battery INTEGER NULL, id_enclosure_option INTEGER NULL, id_fuel_tank_option INTEGER NULL, id_accessory INTEGER NULL, bookmark TEXT, document TEXT);
INSERT INTO bookmark_document (id, id_model, id_fuel_type, id_model_battery, id_enclosure_option, id_fuel_tank_option, id_accessory, bookmark, document) VALUES
(1, 2, 1, NULL, NULL, NULL, NULL, 'GENSET_SPECIFICATION', 'BD60_DIESEL.docx'),
(2, 3, 1, NULL, NULL, NULL, NULL, 'GENSET_SPECIFICATION', 'BD150_DIESEL.docx'),
(3, 7, 4, NULL, NULL, NULL, NULL, 'GENSET_SPECIFICATION', 'BG150_NATURAL_GAS.docx'),
(4, NULL, NULL, 1, NULL, NULL, NULL, 'BATTERY', 'BATTERY_12V_650CCA.docx'),
(5, NULL, NULL, 2, NULL, NULL, NULL, 'BATTERY', 'BATTERY_12V_950CCA.docx'),
(6, NULL, NULL, 3, NULL, NULL, NULL, 'BATTERY', 'BATTERY_24V_2X950CCA.docx'),
(7, NULL, NULL, 4, NULL, NULL, NULL, 'BATTERY', 'BATTERY_12V_650CCA.docx'),
(8, NULL, NULL, 5, NULL, NULL, NULL, 'BATTERY', 'BATTERY_12V_950CCA.docx'),
(9, NULL, NULL, NULL, 1, NULL, NULL, 'ENCLOSURE_OPTIONS', 'ENCLOSURE_LIGHT_KIT.docx'),
(10, NULL, NULL, NULL, 2, NULL, NULL, 'ENCLOSURE_OPTIONS', 'ENCLOSURE_HEATER.docx'),
(11, NULL, NULL, NULL, 3, NULL, NULL, 'ENCLOSURE_OPTIONS', 'ENCLOSURE_DOOR_ALARM.docx'),
(12, NULL, NULL, NULL, 4, NULL, NULL, 'ENCLOSURE_OPTIONS', 'ENCLOSURE_SNOW_HOOD.docx'),
(13, NULL, NULL, NULL, NULL, 1, NULL, 'FUEL_TANK_OPTIONS', 'TANK_LOW_FUEL_ALARM.docx'),
(14, NULL, NULL, NULL, NULL, 2, NULL, 'FUEL_TANK_OPTIONS', 'TANK_OVERFILL_ALARM.docx'),
(15, NULL, NULL, NULL, NULL, 3, NULL, 'FUEL_TANK_OPTIONS', 'TANK_LEAK_DETECTION.docx'),
(16, NULL, NULL, NULL, NULL, 4, NULL, 'FUEL_TANK_OPTIONS', 'TANK_FILL_EXTENSION.docx'),
(17, NULL, NULL, NULL, NULL, 5, NULL, 'FUEL_TANK_OPTIONS', 'TANK_OVERFILL_PREVENTION_VALVE.docx'),
(18, 7, NULL, NULL, NULL, NULL, 2, 'ACCESSORIES', 'BLOCK_HEATER_GAS_ENGINE.docx'),
(19, NULL, NULL, NULL, NULL, NULL, 1, 'ACCESSORIES', 'BATTERY_CHARGER_10A.docx'),
(20, NULL, NULL, NULL, NULL, NULL, 2, 'ACCESSORIES', 'BLOCK_HEATER.docx'),
(21, NULL, NULL, NULL, NULL, NULL, 3, 'ACCESSORIES', 'ALTERNATOR_STRIP_HEATER.docx'),
(22, NULL, NULL, NULL, NULL, NULL, 4, 'ACCESSORIES', 'REMOTE_EMERGENCY_STOP.docx'),
(23, NULL, NULL, NULL, NULL, NULL, 5, 'ACCESSORIES', 'REMOTE_ANNUNCIATOR.docx'),
(24, NULL, NULL, NULL, NULL, NULL, 6, 'ACCESSORIES', 'RUN_RELAY.docx'),
(25, 7, 2, NULL, NULL, NULL, NULL, 'GENSET_SPECIFICATION', 'BG150_LP_VAPOR.docx'),
(26, 7, 3, NULL, NULL, NULL, NULL, 'GENSET_SPECIFICATION', 'BG150_LP_LIQUID.docx'),
(27, 7, 5, NULL, NULL, NULL, NULL, 'GENSET_SPECIFICATION', 'BG150_WELL_HEAD_GAS.docx'),
(28, 3, 6, NULL, NULL, NULL, NULL, 'GENSET_SPECIFICATION', 'BD150_DUAL_FUEL.docx');

-- CONTROL, TEMPLATE_DOC, OPTION: the ATS spec controls (ATS_*) and the switchgear spec controls (SWG_*), in screen order, each with its options
CREATE TABLE CONTROL (ID_CONTROL INTEGER PRIMARY KEY, CONTROL_NAME TEXT NOT NULL);
INSERT INTO CONTROL (ID_CONTROL, CONTROL_NAME) VALUES (1, 'ATS_TRANSITION'), (2, 'ATS_VOLTAGE'), (3, 'ATS_POLES'), (4, 'ATS_AMPERAGE'), (5, 'ATS_ENCLOSURE'), (6, 'ATS_CONTROLLER'), (7, 'ATS_ACCESSORIES');
INSERT INTO CONTROL (ID_CONTROL, CONTROL_NAME) VALUES (8, 'SWG_APPLICATION'), (9, 'SWG_VOLTAGE'), (10, 'SWG_BUS_AMPERAGE'), (11, 'SWG_GENSET_QUANTITY'), (12, 'SWG_ENCLOSURE'), (13, 'SWG_BREAKER_TYPE'), (14, 'SWG_BREAKER_RATING'), (15, 'SWG_FEEDER_QUANTITY');
CREATE TABLE TEMPLATE_DOC (ID_TEMPLATE_DOC INTEGER PRIMARY KEY, TEMPLATE_NAME TEXT NOT NULL);
INSERT INTO TEMPLATE_DOC (ID_TEMPLATE_DOC, TEMPLATE_NAME) VALUES (1, 'ATS_SPECIFICATION.docx'), (2, 'SWITCHGEAR_SPECIFICATION.docx');
CREATE TABLE OPTION (ID_OPTION INTEGER PRIMARY KEY, ID_CONTROL INTEGER NOT NULL, ID_TEMPLATE_DOC INTEGER NULL, VALUE_CODE TEXT NOT NULL, BOOKMARK TEXT, BRIVETIA_CODE TEXT NULL);
INSERT INTO OPTION (ID_OPTION, ID_CONTROL, ID_TEMPLATE_DOC, VALUE_CODE, BOOKMARK, BRIVETIA_CODE) VALUES
(1, 1, 1, 'ATS_STANDARD_TRANSITION', 'ATS_TRANSITION', 'S'),
(2, 1, 1, 'ATS_PROGRAMMED_TRANSITION', 'ATS_TRANSITION', 'P'),
(3, 1, 1, 'ATS_CLOSED_TRANSITION', 'ATS_TRANSITION', 'C'),
(4, 2, 1, 'ATS_VOLTAGE_120_240', 'ATS_VOLTAGE', 'B'),
(5, 2, 1, 'ATS_VOLTAGE_120_208', 'ATS_VOLTAGE', 'C'),
(6, 2, 1, 'ATS_VOLTAGE_277_480', 'ATS_VOLTAGE', 'F'),
(7, 2, 1, 'ATS_VOLTAGE_347_600', 'ATS_VOLTAGE', 'G'),
(8, 3, 1, 'ATS_2_POLES', 'ATS_POLES', '2'),
(9, 3, 1, 'ATS_3_POLES', 'ATS_POLES', '3'),
(10, 3, 1, 'ATS_4_POLES', 'ATS_POLES', '4'),
(11, 4, 1, 'ATS_100_AMPS', 'ATS_AMPERAGE', '0100'),
(12, 4, 1, 'ATS_200_AMPS', 'ATS_AMPERAGE', '0200'),
(13, 4, 1, 'ATS_400_AMPS', 'ATS_AMPERAGE', '0400'),
(14, 4, 1, 'ATS_600_AMPS', 'ATS_AMPERAGE', '0600'),
(15, 4, 1, 'ATS_800_AMPS', 'ATS_AMPERAGE', '0800'),
(16, 4, 1, 'ATS_1200_AMPS', 'ATS_AMPERAGE', '1200'),
(17, 5, 1, 'ATS_NEMA_1', 'ATS_ENCLOSURE', 'A'),
(18, 5, 1, 'ATS_NEMA_3R', 'ATS_ENCLOSURE', 'B'),
(19, 5, 1, 'ATS_NEMA_4X', 'ATS_ENCLOSURE', 'D'),
(20, 6, 1, 'ATS_CONTROLLER_STANDARD', 'ATS_CONTROLLER', 'M1'),
(21, 6, 1, 'ATS_CONTROLLER_ADVANCED', 'ATS_CONTROLLER', 'M2'),
(22, 7, 1, 'ATS_ACC_EXERCISER', 'ATS_ACCESSORY_EXERCISER', NULL),
(23, 7, 1, 'ATS_ACC_SURGE_PROTECTION', 'ATS_ACCESSORY_SURGE_PROTECTION', NULL),
(24, 7, 1, 'ATS_ACC_REMOTE_ANNUNCIATOR', 'ATS_ACCESSORY_REMOTE_ANNUNCIATOR', NULL),
(25, 7, 1, 'ATS_ACC_LOAD_SHED', 'ATS_ACCESSORY_LOAD_SHED', NULL),
(26, 7, 1, 'ATS_ACC_METERING', 'ATS_ACCESSORY_METERING', NULL),
(27, 8, 2, 'SWG_PARALLELING', 'SWG_APPLICATION', 'PS'),
(28, 8, 2, 'SWG_DISTRIBUTION', 'SWG_APPLICATION', 'DS'),
(29, 9, 2, 'SWG_VOLTAGE_120_208', 'SWG_VOLTAGE', '208'),
(30, 9, 2, 'SWG_VOLTAGE_277_480', 'SWG_VOLTAGE', '480'),
(31, 9, 2, 'SWG_VOLTAGE_347_600', 'SWG_VOLTAGE', '600'),
(32, 10, 2, 'SWG_BUS_1200_AMPS', 'SWG_BUS', '12'),
(33, 10, 2, 'SWG_BUS_2000_AMPS', 'SWG_BUS', '20'),
(34, 10, 2, 'SWG_BUS_3000_AMPS', 'SWG_BUS', '30'),
(35, 10, 2, 'SWG_BUS_4000_AMPS', 'SWG_BUS', '40'),
(36, 11, 2, 'SWG_2_GENSETS', 'SWG_GENSETS', 'G2'),
(37, 11, 2, 'SWG_3_GENSETS', 'SWG_GENSETS', 'G3'),
(38, 11, 2, 'SWG_4_GENSETS', 'SWG_GENSETS', 'G4'),
(39, 12, 2, 'SWG_NEMA_1', 'SWG_ENCLOSURE', 'N1'),
(40, 12, 2, 'SWG_NEMA_3R', 'SWG_ENCLOSURE', 'N3R'),
(41, 13, 2, 'SWG_CB_MOLDED_CASE', 'SWG_BREAKERS', 'MC'),
(42, 13, 2, 'SWG_CB_INSULATED_CASE', 'SWG_BREAKERS', 'IC'),
(43, 13, 2, 'SWG_CB_POWER', 'SWG_BREAKERS', 'PC'),
(44, 14, 2, 'SWG_CB_80_PERCENT', 'SWG_BREAKER_RATING', '80'),
(45, 14, 2, 'SWG_CB_100_PERCENT', 'SWG_BREAKER_RATING', '100'),
(46, 15, 2, 'SWG_2_FEEDERS', 'SWG_FEEDERS', 'F2'),
(47, 15, 2, 'SWG_4_FEEDERS', 'SWG_FEEDERS', 'F4'),
(48, 15, 2, 'SWG_6_FEEDERS', 'SWG_FEEDERS', 'F6');

-- DETERMINE: an option with rows is offered only when all its fathers of one POSSIBILITY are selected, an option without rows always
CREATE TABLE DETERMINE (ID_OPTION INTEGER NOT NULL, ID_OPTION_FATHER INTEGER NOT NULL, POSSIBILITY INTEGER NOT NULL);
INSERT INTO DETERMINE (ID_OPTION, ID_OPTION_FATHER, POSSIBILITY) VALUES
(4, 1, 1), (4, 2, 2),
(8, 4, 1), (9, 5, 1), (9, 6, 2), (9, 7, 3), (10, 5, 1), (10, 6, 2), (10, 7, 3),
(11, 1, 1), (11, 2, 2), (12, 1, 1), (12, 2, 2), (16, 9, 1), (16, 10, 2),
(19, 11, 1), (19, 12, 2), (19, 13, 3),
(24, 21, 1), (25, 21, 1), (25, 2, 1), (25, 21, 2), (25, 3, 2), (26, 21, 1),
(34, 30, 1), (34, 31, 2), (35, 30, 1), (35, 31, 2),
(36, 27, 1), (37, 27, 1), (38, 27, 1),
(43, 33, 1), (43, 34, 2), (43, 35, 3), (45, 42, 1), (45, 43, 2),
(48, 33, 1), (48, 34, 2), (48, 35, 3);

-- VARIABLE: values an option gives to the spec template
CREATE TABLE VARIABLE (ID_VARIABLE INTEGER PRIMARY KEY, ID_OPTION INTEGER NOT NULL, VAR_NAME TEXT NOT NULL, VAR_VALUE TEXT);
INSERT INTO VARIABLE (ID_VARIABLE, ID_OPTION, VAR_NAME, VAR_VALUE) VALUES
(1, 4, 'VOLTAGE', '240'), (2, 4, 'PHASES', '1'), (3, 5, 'VOLTAGE', '208'), (4, 5, 'PHASES', '3'), (5, 6, 'VOLTAGE', '480'), (6, 6, 'PHASES', '3'), (7, 7, 'VOLTAGE', '600'), (8, 7, 'PHASES', '3'),
(9, 8, 'POLES', '2'), (10, 9, 'POLES', '3'), (11, 10, 'POLES', '4'),
(12, 11, 'AMPS', '100'), (13, 12, 'AMPS', '200'), (14, 13, 'AMPS', '400'), (15, 14, 'AMPS', '600'), (16, 15, 'AMPS', '800'), (17, 16, 'AMPS', '1200'),
(18, 29, 'VOLTAGE', '208'), (19, 30, 'VOLTAGE', '480'), (20, 31, 'VOLTAGE', '600'),
(21, 32, 'BUS_AMPS', '1200'), (22, 33, 'BUS_AMPS', '2000'), (23, 34, 'BUS_AMPS', '3000'), (24, 35, 'BUS_AMPS', '4000'),
(25, 36, 'GENSET_QUANTITY', '2'), (26, 37, 'GENSET_QUANTITY', '3'), (27, 38, 'GENSET_QUANTITY', '4'),
(28, 44, 'RATING_PERCENT', '80'), (29, 45, 'RATING_PERCENT', '100'),
(30, 46, 'FEEDER_QUANTITY', '2'), (31, 47, 'FEEDER_QUANTITY', '4'), (32, 48, 'FEEDER_QUANTITY', '6');

-- GROUPED_BOOKMARK and OPTION_GROUP: a bookmark filled only when every option of its group is selected
CREATE TABLE GROUPED_BOOKMARK (ID_GROUPED_BOOKMARK INTEGER PRIMARY KEY, BOOKMARK_NAME TEXT NOT NULL, ID_TEMPLATE_DOC INTEGER NOT NULL);
INSERT INTO GROUPED_BOOKMARK (ID_GROUPED_BOOKMARK, BOOKMARK_NAME, ID_TEMPLATE_DOC) VALUES (1, 'ATS_CLOSED_TRANSITION_ADVANCED_CONTROLLER', 1), (2, 'ATS_LOAD_SHED_PROGRAMMED_TRANSITION', 1), (3, 'SWG_PARALLELING_POWER_BREAKERS', 2), (4, 'SWG_POWER_BREAKERS_100_PERCENT', 2);
CREATE TABLE OPTION_GROUP (ID_GROUPED_BOOKMARK INTEGER NOT NULL, ID_OPTION INTEGER NOT NULL);
INSERT INTO OPTION_GROUP (ID_GROUPED_BOOKMARK, ID_OPTION) VALUES (1, 3), (1, 21), (2, 25), (2, 2), (3, 27), (3, 43), (4, 43), (4, 45);

-- sys_languageid and sys_translations: labels of the options (group 'OPTION', key = VALUE_CODE) and of the controls (group 'CONTROL', key = CONTROL_NAME)
CREATE TABLE sys_languageid (ID INTEGER PRIMARY KEY, VALUE TEXT NOT NULL);
INSERT INTO sys_languageid (ID, VALUE) VALUES (1, 'en'), (2, 'fr');
CREATE TABLE sys_translations (ID INTEGER PRIMARY KEY, LANGUAGEID INTEGER NOT NULL, NAME TEXT NOT NULL, KEY TEXT NOT NULL, VALUE TEXT, UNIQUE (LANGUAGEID, NAME, KEY));
INSERT INTO sys_translations (ID, LANGUAGEID, NAME, KEY, VALUE) VALUES
(1, 1, 'OPTION', 'ATS_STANDARD_TRANSITION', 'Standard transition (open)'),
(2, 1, 'OPTION', 'ATS_PROGRAMMED_TRANSITION', 'Programmed transition'),
(3, 1, 'OPTION', 'ATS_CLOSED_TRANSITION', 'Closed transition'),
(4, 1, 'OPTION', 'ATS_VOLTAGE_120_240', '120/240 V, single phase'),
(5, 1, 'OPTION', 'ATS_VOLTAGE_120_208', '120/208 V, three phase'),
(6, 1, 'OPTION', 'ATS_VOLTAGE_277_480', '277/480 V, three phase'),
(7, 1, 'OPTION', 'ATS_VOLTAGE_347_600', '347/600 V, three phase'),
(8, 1, 'OPTION', 'ATS_2_POLES', '2 poles'),
(9, 1, 'OPTION', 'ATS_3_POLES', '3 poles'),
(10, 1, 'OPTION', 'ATS_4_POLES', '4 poles (switched neutral)'),
(11, 1, 'OPTION', 'ATS_100_AMPS', '100 A'),
(12, 1, 'OPTION', 'ATS_200_AMPS', '200 A'),
(13, 1, 'OPTION', 'ATS_400_AMPS', '400 A'),
(14, 1, 'OPTION', 'ATS_600_AMPS', '600 A'),
(15, 1, 'OPTION', 'ATS_800_AMPS', '800 A'),
(16, 1, 'OPTION', 'ATS_1200_AMPS', '1200 A'),
(17, 1, 'OPTION', 'ATS_NEMA_1', 'NEMA 1 enclosure (indoor)'),
(18, 1, 'OPTION', 'ATS_NEMA_3R', 'NEMA 3R enclosure (outdoor)'),
(19, 1, 'OPTION', 'ATS_NEMA_4X', 'NEMA 4X enclosure (stainless steel)'),
(20, 1, 'OPTION', 'ATS_CONTROLLER_STANDARD', 'Standard controller'),
(21, 1, 'OPTION', 'ATS_CONTROLLER_ADVANCED', 'Advanced controller'),
(22, 1, 'OPTION', 'ATS_ACC_EXERCISER', 'Programmable exerciser'),
(23, 1, 'OPTION', 'ATS_ACC_SURGE_PROTECTION', 'Surge protection device'),
(24, 1, 'OPTION', 'ATS_ACC_REMOTE_ANNUNCIATOR', 'Remote annunciator'),
(25, 1, 'OPTION', 'ATS_ACC_LOAD_SHED', 'Load shed'),
(26, 1, 'OPTION', 'ATS_ACC_METERING', 'Power metering'),
(27, 1, 'OPTION', 'SWG_PARALLELING', 'Paralleling switchgear'),
(28, 1, 'OPTION', 'SWG_DISTRIBUTION', 'Distribution switchgear'),
(29, 1, 'OPTION', 'SWG_VOLTAGE_120_208', '120/208 V'),
(30, 1, 'OPTION', 'SWG_VOLTAGE_277_480', '277/480 V'),
(31, 1, 'OPTION', 'SWG_VOLTAGE_347_600', '347/600 V'),
(32, 1, 'OPTION', 'SWG_BUS_1200_AMPS', '1200 A bus'),
(33, 1, 'OPTION', 'SWG_BUS_2000_AMPS', '2000 A bus'),
(34, 1, 'OPTION', 'SWG_BUS_3000_AMPS', '3000 A bus'),
(35, 1, 'OPTION', 'SWG_BUS_4000_AMPS', '4000 A bus'),
(36, 1, 'OPTION', 'SWG_2_GENSETS', '2 generator sets'),
(37, 1, 'OPTION', 'SWG_3_GENSETS', '3 generator sets'),
(38, 1, 'OPTION', 'SWG_4_GENSETS', '4 generator sets'),
(39, 1, 'OPTION', 'SWG_NEMA_1', 'NEMA 1 enclosure (indoor)'),
(40, 1, 'OPTION', 'SWG_NEMA_3R', 'NEMA 3R enclosure (outdoor)'),
(41, 1, 'OPTION', 'SWG_CB_MOLDED_CASE', 'Molded case breakers'),
(42, 1, 'OPTION', 'SWG_CB_INSULATED_CASE', 'Insulated case breakers'),
(43, 1, 'OPTION', 'SWG_CB_POWER', 'Power circuit breakers'),
(44, 1, 'OPTION', 'SWG_CB_80_PERCENT', '80 % rated breakers'),
(45, 1, 'OPTION', 'SWG_CB_100_PERCENT', '100 % rated breakers'),
(46, 1, 'OPTION', 'SWG_2_FEEDERS', '2 feeder breakers'),
(47, 1, 'OPTION', 'SWG_4_FEEDERS', '4 feeder breakers'),
(48, 1, 'OPTION', 'SWG_6_FEEDERS', '6 feeder breakers'),
(49, 2, 'OPTION', 'ATS_STANDARD_TRANSITION', 'Transition standard (ouverte)'),
(50, 2, 'OPTION', 'ATS_PROGRAMMED_TRANSITION', 'Transition programmée'),
(51, 2, 'OPTION', 'ATS_CLOSED_TRANSITION', 'Transition fermée'),
(52, 2, 'OPTION', 'ATS_VOLTAGE_120_240', '120/240 V, monophasé'),
(53, 2, 'OPTION', 'ATS_VOLTAGE_120_208', '120/208 V, triphasé'),
(54, 2, 'OPTION', 'ATS_VOLTAGE_277_480', '277/480 V, triphasé'),
(55, 2, 'OPTION', 'ATS_VOLTAGE_347_600', '347/600 V, triphasé'),
(56, 2, 'OPTION', 'ATS_2_POLES', '2 pôles'),
(57, 2, 'OPTION', 'ATS_3_POLES', '3 pôles'),
(58, 2, 'OPTION', 'ATS_4_POLES', '4 pôles (neutre commuté)'),
(59, 2, 'OPTION', 'ATS_100_AMPS', '100 A'),
(60, 2, 'OPTION', 'ATS_200_AMPS', '200 A'),
(61, 2, 'OPTION', 'ATS_400_AMPS', '400 A'),
(62, 2, 'OPTION', 'ATS_600_AMPS', '600 A'),
(63, 2, 'OPTION', 'ATS_800_AMPS', '800 A'),
(64, 2, 'OPTION', 'ATS_1200_AMPS', '1200 A'),
(65, 2, 'OPTION', 'ATS_NEMA_1', 'Boîtier NEMA 1 (intérieur)'),
(66, 2, 'OPTION', 'ATS_NEMA_3R', 'Boîtier NEMA 3R (extérieur)'),
(67, 2, 'OPTION', 'ATS_NEMA_4X', 'Boîtier NEMA 4X (acier inoxydable)'),
(68, 2, 'OPTION', 'ATS_CONTROLLER_STANDARD', 'Contrôleur standard'),
(69, 2, 'OPTION', 'ATS_CONTROLLER_ADVANCED', 'Contrôleur avancé'),
(70, 2, 'OPTION', 'ATS_ACC_EXERCISER', 'Programmateur d''essais'),
(71, 2, 'OPTION', 'ATS_ACC_SURGE_PROTECTION', 'Parafoudre'),
(72, 2, 'OPTION', 'ATS_ACC_REMOTE_ANNUNCIATOR', 'Annonciateur à distance'),
(73, 2, 'OPTION', 'ATS_ACC_LOAD_SHED', 'Délestage'),
(74, 2, 'OPTION', 'ATS_ACC_METERING', 'Mesure de puissance'),
(75, 2, 'OPTION', 'SWG_PARALLELING', 'Appareillage de mise en parallèle'),
(76, 2, 'OPTION', 'SWG_DISTRIBUTION', 'Appareillage de distribution'),
(77, 2, 'OPTION', 'SWG_VOLTAGE_120_208', '120/208 V'),
(78, 2, 'OPTION', 'SWG_VOLTAGE_277_480', '277/480 V'),
(79, 2, 'OPTION', 'SWG_VOLTAGE_347_600', '347/600 V'),
(80, 2, 'OPTION', 'SWG_BUS_1200_AMPS', 'Barres 1200 A'),
(81, 2, 'OPTION', 'SWG_BUS_2000_AMPS', 'Barres 2000 A'),
(82, 2, 'OPTION', 'SWG_BUS_3000_AMPS', 'Barres 3000 A'),
(83, 2, 'OPTION', 'SWG_BUS_4000_AMPS', 'Barres 4000 A'),
(84, 2, 'OPTION', 'SWG_2_GENSETS', '2 groupes électrogènes'),
(85, 2, 'OPTION', 'SWG_3_GENSETS', '3 groupes électrogènes'),
(86, 2, 'OPTION', 'SWG_4_GENSETS', '4 groupes électrogènes'),
(87, 2, 'OPTION', 'SWG_NEMA_1', 'Boîtier NEMA 1 (intérieur)'),
(88, 2, 'OPTION', 'SWG_NEMA_3R', 'Boîtier NEMA 3R (extérieur)'),
(89, 2, 'OPTION', 'SWG_CB_MOLDED_CASE', 'Disjoncteurs à boîtier moulé'),
(90, 2, 'OPTION', 'SWG_CB_INSULATED_CASE', 'Disjoncteurs à boîtier isolé'),
(91, 2, 'OPTION', 'SWG_CB_POWER', 'Disjoncteurs de puissance'),
(92, 2, 'OPTION', 'SWG_CB_80_PERCENT', 'Disjoncteurs calibrés à 80 %'),
(93, 2, 'OPTION', 'SWG_CB_100_PERCENT', 'Disjoncteurs calibrés à 100 %'),
(94, 2, 'OPTION', 'SWG_2_FEEDERS', '2 disjoncteurs de départ'),
(95, 2, 'OPTION', 'SWG_4_FEEDERS', '4 disjoncteurs de départ'),
(96, 2, 'OPTION', 'SWG_6_FEEDERS', '6 disjoncteurs de départ'),
(97, 1, 'CONTROL', 'ATS_TRANSITION', 'Transition type'),
(98, 1, 'CONTROL', 'ATS_VOLTAGE', 'Voltage'),
(99, 1, 'CONTROL', 'ATS_POLES', 'Poles'),
(100, 1, 'CONTROL', 'ATS_AMPERAGE', 'Current rating'),
(101, 1, 'CONTROL', 'ATS_ENCLOSURE', 'Enclosure'),
(102, 1, 'CONTROL', 'ATS_CONTROLLER', 'Controller'),
(103, 1, 'CONTROL', 'ATS_ACCESSORIES', 'Accessories'),
(104, 1, 'CONTROL', 'SWG_APPLICATION', 'Application'),
(105, 1, 'CONTROL', 'SWG_VOLTAGE', 'Voltage'),
(106, 1, 'CONTROL', 'SWG_BUS_AMPERAGE', 'Bus rating'),
(107, 1, 'CONTROL', 'SWG_GENSET_QUANTITY', 'Number of generator sets'),
(108, 1, 'CONTROL', 'SWG_ENCLOSURE', 'Enclosure'),
(109, 1, 'CONTROL', 'SWG_BREAKER_TYPE', 'Breaker type'),
(110, 1, 'CONTROL', 'SWG_BREAKER_RATING', 'Breaker rating'),
(111, 1, 'CONTROL', 'SWG_FEEDER_QUANTITY', 'Number of feeders'),
(112, 2, 'CONTROL', 'ATS_TRANSITION', 'Type de transition'),
(113, 2, 'CONTROL', 'ATS_VOLTAGE', 'Tension'),
(114, 2, 'CONTROL', 'ATS_POLES', 'Pôles'),
(115, 2, 'CONTROL', 'ATS_AMPERAGE', 'Courant nominal'),
(116, 2, 'CONTROL', 'ATS_ENCLOSURE', 'Boîtier'),
(117, 2, 'CONTROL', 'ATS_CONTROLLER', 'Contrôleur'),
(118, 2, 'CONTROL', 'ATS_ACCESSORIES', 'Accessoires'),
(119, 2, 'CONTROL', 'SWG_APPLICATION', 'Application'),
(120, 2, 'CONTROL', 'SWG_VOLTAGE', 'Tension'),
(121, 2, 'CONTROL', 'SWG_BUS_AMPERAGE', 'Courant des barres'),
(122, 2, 'CONTROL', 'SWG_GENSET_QUANTITY', 'Nombre de groupes électrogènes'),
(123, 2, 'CONTROL', 'SWG_ENCLOSURE', 'Boîtier'),
(124, 2, 'CONTROL', 'SWG_BREAKER_TYPE', 'Type de disjoncteur'),
(125, 2, 'CONTROL', 'SWG_BREAKER_RATING', 'Calibre des disjoncteurs'),
(126, 2, 'CONTROL', 'SWG_FEEDER_QUANTITY', 'Nombre de départs');
